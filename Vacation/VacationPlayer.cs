/*
 * Player character with walk and rowing animations that adds extra refusals on top of the base
 * player's rules. While the kite is flying, the player won't pick up or use items or interact with
 * doors or the raft. At depth above 0.7, the player won't drop items or reach items at a lower
 * depth. The player also won't drop an ice cream cone, or drop anything while rowing. Offset gives
 * a point on the sprite that switches sides with the walking direction.
 */
using System.Linq;
using AdventureLib;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation {
   public class VacationPlayer : AdventurePlayer, IFishingLineEndpoint {

      /// <summary>
      /// Checked by CanPickup, CanInteractWith and CanItemInteract below.
      /// </summary>
      public bool FlyingKite { get; set; }

      public VacationPlayer() {
         // Frames are 7 by 12 scaled pixels. Frame 0 is shared by both walk sequences, and the
         // rowing pair 4 and 5 plays without the Step callback.
         Animation = new PixAnimation(PixGame.Instance.GetImage("Girl"), 7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
         Animation.AddSequence("WalkLeft", new[] { 0, 1 }, 0f, true, Step);
         Animation.AddSequence("WalkRight", new[] { 0, 2, 3 }, 0f, true, Step);
         Animation.AddSequence("Row", new[] { 4, 5 }, 0f, true);

         RunSpeed = 540 * PixGame.PixelScale;
         Depth = 0.3f;
      }

      public override void GoToX(float x) {
         base.GoToX(x);
      }

      public override bool CanPickup(InventoryItem item) {
         // A player deeper than 0.7 cannot take an item shallower than 0.7. Each refusal also
         // speaks its reason.
         if (Depth > 0.7f && item.Depth < 0.7f) {
            SayText("I can't reach\nit from here.");
            return false;
         } else if (FlyingKite) {
            SayText("Not while I'm\nflying the kite!");
            return false;
         }

         return base.CanPickup(item);
      }

      public override bool CanInteractWith(InteractableEntity entity) {
         if (FlyingKite && (entity is Door || entity is Raft)) {
            SayText("Not while I'm\nflying the kite!");
            return false;
         }

         return base.CanInteractWith(entity);
      }

      public override bool CanItemInteract(InventoryItem item) {
         if (FlyingKite) {
            SayText("Not while I'm\nflying the kite!");
            return false;
         }

         return base.CanItemInteract(item);
      }

      public override void DropItem() {
         // The checks run in order, so an ice cream cone gets the mess remark even at the back of
         // the room or while rowing.
         if (Item is IceCreamCone) {
            SayText("That would make a mess!");
         } else if (Depth > 0.7f) {
            SayText("I don't want to\nlose it back here.");
         } else if (Animation.CurrentSequence.Name == "Row") {
            SayText("Not while I'm\nin the raft!");
         } else {
            base.DropItem();
         }
      }

      /// <summary>
      /// Seven scaled pixels down from the top, and one scaled pixel in from the left edge when
      /// walking left, otherwise from the right edge, which includes while rowing.
      /// </summary>
      public Vector2 Offset {
         get {
            if (Animation.CurrentSequence.Name == "WalkLeft") {
               return new Vector2(PixGame.PixelScale, PixGame.PixelScale * 7);
            } else {
               return new Vector2(Width - PixGame.PixelScale, PixGame.PixelScale * 7);
            }
         }
      }
   }
}
