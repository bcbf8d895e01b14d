/*
 * Pier room that adds the PierNail at a fixed spot 71 and 26 scaled pixels from the room's start
 * corner.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class Pier : MainStreetRoom {

      public Pier(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "Pier") {

         PierNail nail = new PierNail();
         nail.X = StartX + PixGame.PixelScale * 71;
         nail.Y = StartY + PixGame.PixelScale * 26;
         AddObject(nail);

      }

   }
}
