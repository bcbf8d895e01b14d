/*
 * Balcony fixture that accepts only a SpareBedSheet. Using the sheet on it takes the sheet from
 * the player and adds a BedSheetRope centred on the balcony, five scaled pixels below its top.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
   public class Balcony : InteractableEntity {

      public Balcony()
         : base("Balcony") {
         Depth = 0.2f;
      }

      public override bool CanItemInteract(InventoryItem item) {
         return item is SpareBedSheet;
      }

      public override string GetItemInteractText(InventoryItem item) {
         return "Tie Bed Sheet to Balcony";
      }

      public override void ItemInteract(InventoryItem item) {
         AdventureGameState.Instance.Player.Item = null;

         BedSheetRope rope = new BedSheetRope();
         // With gravity at zero the rope stays where it is placed instead of dropping.
         rope.Gravity = 0f;
         rope.X = MidX - rope.Width / 2f;
         rope.Y = Y + PixGame.PixelScale * 5;
         // Depth 0.01 below the balcony's keeps the rope ordered against it.
         rope.Depth = Depth - 0.01f;
         Room.AddObject(rope);
      }

   }
}
