/*
 * Shared base for pier rooms. It replaces the main-street floor offsets of 7, 8 and 10 scaled
 * pixels with 3, 5 and 6, and gives the camera a 20 scaled pixel vertical offset.
 */
using AdventureLib;
using PixelEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Vacation {
   public class PierRoom : MainStreetRoom {

      public PierRoom(string zone, int xOffset, int yOffset, string backgroundImage)
         : base(zone, xOffset, yOffset, backgroundImage) {

         FloorFrontOffset = PixGame.PixelScale * 3;
         FloorMidOffset = PixGame.PixelScale * 5;
         FloorBackOffset = PixGame.PixelScale * 6;

         CameraYOffset = PixGame.PixelScale * 20;
      }
   }
}
