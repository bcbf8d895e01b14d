/*
 * Handles the player using the bait bucket, with an outcome that depends on the bait seller's
 * state. While BaitSeller.FixingRadio is true, the player is handed a Sardine if their hands allow
 * it. Otherwise, if the seller is not already talking, the player asks for one and the seller
 * answers with a refusal.
 */
using System.Linq;
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class BaitBucket : InteractableEntity {
		public BaitBucket() {
			Image = PixGame.Instance.GetImage( "BaitBucket" );
			ActionString = "Take Sardine from Bait Bucket";
		}

		public override void Interact( RoomObject entity ) {
			if(entity is AdventurePlayer) {
				if(BaitSeller.Instance.FixingRadio) {
					// Passing null asks whether the player has room for a new item. If the player
					// can't pick one up, nothing happens, and the return still skips the request
					// dialogue below.
					if( AdventureGameState.Instance.Player.CanPickup( null ) ) {
						AdventureGameState.Instance.Player.SayText( "I'll just \"borrow\" one\nwhile he's distracted..." );
						AdventureGameState.Instance.Player.Item = new Sardine();
						PixGame.Instance.PlaySound( AdventureGameState.Instance.Player.Item.Sound, Volume );
					}
					return;
				} else if(!BaitSeller.Instance.Speaking) {
					// The player stays frozen until their line finishes, and the callback then
					// starts the seller's reply.
					AdventureGameState.Instance.Player.Freeze();
					AdventureGameState.Instance.Player.SayText( "Can I have a Sardine?",2,() => {
						AdventureGameState.Instance.Player.Unfreeze();
						BaitSeller.Instance.SayText( "No.",2 );
					} );
					
				}
			}
		}
	}
}
