/*
 * Two condiment dispensers that each give the player a fresh packet, ketchup or mustard, when the
 * player interacts and is allowed to pick something up. The boxes themselves are never used up.
 */
using System.Linq;
using AdventureLib;
using PixelEngine;

namespace Vacation {
   public class KetchupBox : InteractableEntity {

      public KetchupBox()
         : base("KetchupBox") {
         Depth = 0.6f;
         ActionString = "Take Ketchup Packet from box";
      }

      public override void Interact(RoomObject entity) {
         if (entity is AdventurePlayer) {
            // No room item is being taken, so null is passed. A false result leaves the player's
            // hand unchanged.
            if (AdventureGameState.Instance.Player.CanPickup(null)) {
               PixGame.Instance.PlaySound("DefaultItem");
               AdventureGameState.Instance.Player.Item = new KetchupPacket();
            }
         }
      }

   }
   public class MustardBox : InteractableEntity {

      public MustardBox()
         : base("MustardBox") {
         Depth = 0.6f;
         ActionString = "Take Mustard Packet from box";
      }

      public override void Interact(RoomObject entity) {
         if (entity is AdventurePlayer) {
            // Same rule as the ketchup box: the pickup check must pass before the sound plays and
            // the packet is created.
            if (AdventureGameState.Instance.Player.CanPickup(null)) {
               PixGame.Instance.PlaySound("DefaultItem");
               AdventureGameState.Instance.Player.Item = new MustardPacket();
            }
         }
      }

   }
}
