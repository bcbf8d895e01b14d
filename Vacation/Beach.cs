/*
 * Beach room at the water's edge. It sets the game-wide water start 68 scaled pixels into the room
 * and sets the room's start-move limit one scaled pixel short of it. Ten scaled pixels past the
 * water start it adds either the tanning neighbour holding suntan lotion or an empty beach spot,
 * depending on whether the save says the neighbour is gone. It also adds a patched raft when the
 * save records one. Each update may emit a sparkle particle at a random point left of the water
 * start where the water force is strong.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class Beach : MainStreetRoom {

      /// <summary>
      /// Distance from the room's left edge to the water start, in scaled pixels.
      /// </summary>
      public static float WaterOffset = 68 * PixGame.PixelScale;

      public Beach(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "Beach") {

         AddRightExit();

         InGame.Instance.WaterStart = StartX + WaterOffset;
         StartMoveX = StartX + WaterOffset - PixGame.PixelScale;

         if (!PixSaveState.HasKey("NeighborGone")) {
            NeighborTanning tanning = new NeighborTanning();
            tanning.X = StartX + WaterOffset + PixGame.PixelScale * 10;
            AddObject(tanning, FloorFront);
            tanning.AddItem(new SuntanLotion(), true);
         } else {
            BeachSpot spot = new BeachSpot();
            spot.X = StartX + WaterOffset + PixGame.PixelScale * 10;
            AddObject(spot, FloorFront);
         }

         if (PixSaveState.HasKey("PatchedRaft")) {
            Raft raft = new Raft();
            raft.Patched = true;
            raft.X = StartX + WaterOffset - PixGame.PixelScale * 3;
            raft.FloorLevel = FloorMid;
            AddObject(raft, raft.FloorLevel);
         }
      }

      public override void Update(float secondsElapsed) {
         base.Update(secondsElapsed);

         if (PixGame.Random.Next() < 1f) {
            // Samples a point 40 scaled pixels left of the water start, plus a random offset of up
            // to 200 more scaled pixels.
            float x = InGame.Instance.WaterStart - PixGame.PixelScale * 40 - PixGame.Random.Next(200) * PixGame.PixelScale;
            float force = InGame.Instance.GetWaterForce(x);
            if (force > 0f) {
               // The force is scaled by 20 scaled pixels and raised to the fifth power, so a
               // sparkle needs more than about 0.944 of that unit: 0.95 gives about 0.77 and
               // passes, while 0.9 gives about 0.59 and does not.
               force /= PixGame.PixelScale * 20;
               force = (float)Math.Pow(force, 5);
               if (force > 0.75f) {
                  InGame.Instance.PixelParticleSystem.Emit("WaterSparkle", x, EndY - PixGame.Random.Next(12) * PixGame.PixelScale, 0.8f, PixColor.White);
               }
            }
         }

      }
   }
}
