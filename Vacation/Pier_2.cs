/*
 * End of the pier. Movement starts 47 scaled pixels in, and a seagull perch is registered five
 * scaled pixels past that on the middle floor line. Before act one it adds a tackle box, which
 * holds the fishing line until the kite has been fixed.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation {
   public class Pier_2 : PierRoom {

      public Pier_2(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "Pier-2") {

         AddRightExit();
         StartMoveX = StartX + PixGame.PixelScale * 47;

         Seagull.AddPerch(new Vector2(StartMoveX + PixGame.PixelScale * 5, FloorMid));

         if (!PixSaveState.HasKey("ActOne")) {
            TackleBox box = new TackleBox();
            box.X = StartX + PixGame.PixelScale * 70;
            AddObject(box, FloorMid);

            if (!PixSaveState.HasKey("FixedKite")) {
               box.AddItem(new FishingLineItem(), true);
            }
         }
      }

   }
}
