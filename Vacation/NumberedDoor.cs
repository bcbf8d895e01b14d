/*
 * Lockable door that also draws a number image, loaded by name, five scaled pixels right of and
 * four below its corner, at a depth 0.01 below the door's.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
   public class NumberedDoor : LockableDoor {

      PixImage numberImage;

      public NumberedDoor(string numberImage) {
         this.numberImage = PixGame.Instance.GetImage(numberImage);
      }

      public override void Draw() {
         base.Draw();

         Scene.DrawImage(numberImage, X + PixGame.PixelScale * 5, Y + PixGame.PixelScale * 4, Depth - 0.01f);
      }

   }
}
