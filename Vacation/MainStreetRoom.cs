/*
 * Room base classes. VacationRoom turns grid offsets into world coordinates, MainStreetRoom sets
 * the outdoor floor lines and sky colour, and IndoorRoom adds nothing of its own.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class VacationRoom : Room {

      /// <summary>
      /// xOffset 2 gives world x 2·RoomWidth. yOffset 0 gives -RoomHeight and yOffset 1 gives
      /// -2·RoomHeight, so higher grid rows get smaller world Y.
      /// </summary>
      public VacationRoom(string zone, int xOffset, int yOffset, string backdropImage)
         : base(zone, xOffset * RoomWidth, -(yOffset + 1) * RoomHeight, backdropImage) {
      }

   }

   public class MainStreetRoom : VacationRoom {

      public MainStreetRoom(string zone, int xOffset, int yOffset, string backdropImage)
         : base(zone, xOffset, yOffset, backdropImage) {
         // Floor line offsets in scaled pixels. PierRoom overwrites these after this constructor
         // runs.
         FloorFrontOffset = PixGame.PixelScale * 7;
         FloorMidOffset = PixGame.PixelScale * 8;
         FloorBackOffset = PixGame.PixelScale * 10;

         BackgroundColor = new PixColor(41, 147, 200);
      }

   }

   public class IndoorRoom : VacationRoom {

      public IndoorRoom(string zone, int xOffset, int yOffset, string backdropImage)
         : base(zone, xOffset, yOffset, backdropImage) {
      }
   }
}
