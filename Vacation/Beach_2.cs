/*
 * Builds the beach room with the parrot on its perch, a radio, the bait seller and the bait
 * bucket, and registers a seagull perch on top of the bucket.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class Beach_2 : PierRoom {

      public Beach_2(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "Beach-2") {

         AddLeftExit();
         AddRightExit();

         SimpleObject perch = new SimpleObject("ParrotPerch");
         perch.X = StartX + PixGame.PixelScale * 4;
         AddObject(perch, FloorMid);

         Parrot parrot = new Parrot();
         parrot.Depth = 0.6f;
         parrot.X = perch.X - PixGame.PixelScale * 2;
         // Uses the perch's Y after the perch has been added, so the perch must be added first.
         AddObject(parrot, perch.Y + PixGame.PixelScale * 4);

         Radio radio = new Radio();
         radio.X = StartX + PixGame.PixelScale * 11;
         AddObject(radio, FloorMid - PixGame.PixelScale * 8);

         BaitSeller baitSeller = new BaitSeller();
         baitSeller.X = StartX + PixGame.PixelScale * 52;
         // The seller stands seven scaled pixels above the back floor line, while the bucket next
         // to the seller uses the middle line.
         AddObject(baitSeller, FloorBack - PixGame.PixelScale * 7);

         BaitBucket bucket = new BaitBucket();
         bucket.X = baitSeller.X + PixGame.PixelScale * 2;
         AddObject(bucket, FloorMid);

         // The perch point is at the bucket's horizontal centre, one scaled pixel below its top.
         Seagull.AddPerch(new Vector2(bucket.MidX, bucket.Y + PixGame.PixelScale));

      }
   }
}
