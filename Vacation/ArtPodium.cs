/*
 * Podium container that is always open and takes its display name from the item on it, falling
 * back to "Podium" when empty.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
   public class ArtPodium : ItemContainer {

      public override string Name {
         get {
            if (Item == null) {
               return "Podium";
            } else {
               return Item.Name;
            }
         }
      }
      public override string LookAtString {
         get {
            if (Item == null) {
               return "There is nothing\non it.";
            } else if (Item is Sculpture) {
               return "\"The pursuit of happiness\"";
            }
            return null;
         }
      }

      public ArtPodium() {
         Image = PixGame.Instance.GetImage("ArtPodium");
         Open = true;
      }
   }

}
