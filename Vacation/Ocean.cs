/*
 * Ocean room whose only content is an OceanSound entity at the room's left edge on the middle
 * floor line.
 */
using AdventureLib;
using PixelEngine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Vacation {
   public class Ocean : MainStreetRoom {

      public Ocean(string zone, int xOffset, int yOffset)
         : base(zone, xOffset, yOffset, "Ocean") {
         OceanSound sound = new OceanSound();
         sound.X = StartX;
         AddObject(sound, FloorMid);
      }
   }

}
