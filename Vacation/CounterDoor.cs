/*
 * A café counter door that the player has to open before they can step behind the counter. Depth
 * below 0.7 means the player is in front. Entering puts the player at depth 0.72 and limits their
 * horizontal range to the area behind the counter. Leaving sets depth 0.3 and removes the limits.
 * Open and Close swap the image and apply opposite shifts to Y.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class CounterDoor : InteractableEntity {
		public static CounterDoor Instance { get; private set; }

		private PixImage openImage, closedImage;
		public override string ActionString {
			get {
				return open ? "Go through counter door" : "Open counter door";
			}
		}

		bool open = false;

		public CounterDoor() {
			openImage = PixGame.Instance.GetImage( "CafeCounterDoorOpen" );
			closedImage = PixGame.Instance.GetImage( "CafeCounterDoorClosed" );
			Image = closedImage;
			Depth = 0.69f;
			Instance = this;
		}

		public override void Interact( RoomObject entity ) {
			if(entity is AdventurePlayer) {
				if(open) {
					// This is the same 0.7 threshold SodaMachine uses to decide whether the player
					// can reach it.
					if( AdventureGameState.Instance.Player.Depth < 0.7f ) {
						// Entry is blocked while the Cook can catch the player. Leaving is always
						// allowed.
						if(Cook.Instance.CanCatchPlayer) {
							AdventureGameState.Instance.Player.SayText( "The Cook will see me!" );
						} else {
							PlayerEnter();
						}
					} else
						PlayerLeave();
				} else {
					AdventureGameState.Instance.Player.SayText( "Not while the\ncook is there!" );
				}
			}
		}

		public void PlayerEnter() {
			AdventureGameState.Instance.Player.Depth = 0.72f;
			// The one-pixel-unit shift in Y is undone by PlayerLeave, so entering and then leaving
			// restores the player's Y.
			AdventureGameState.Instance.Player.Y -= PixGame.PixelScale;
			// The player can move from just right of the door to seven pixel units short of the
			// room's end, and is snapped inside that range if they start left of it.
			AdventureGameState.Instance.Player.ForceStartMoveX = X + PixGame.PixelScale;
			AdventureGameState.Instance.Player.ForceEndMoveX = Room.EndMoveX - PixGame.PixelScale * 7;
			if( AdventureGameState.Instance.Player.X<AdventureGameState.Instance.Player.ForceStartMoveX) {
				AdventureGameState.Instance.Player.X = AdventureGameState.Instance.Player.ForceStartMoveX;
			}
		}

		public void PlayerLeave() {
			AdventureGameState.Instance.Player.Depth = 0.3f;
			AdventureGameState.Instance.Player.Y += PixGame.PixelScale;
			// The extreme float values remove the limits on horizontal movement.
			AdventureGameState.Instance.Player.ForceStartMoveX = float.MinValue;
			AdventureGameState.Instance.Player.ForceEndMoveX = float.MaxValue;
		}

		public void Open() {
			Image = openImage;
			// Y is moved by the height difference between the two images, and Close moves it back
			// by the same amount.
			Y -= (openImage.Height - closedImage.Height);
			PixGame.Instance.PlaySound( "OpenWindow", Volume );
			open = true;
		}

		public void Close() {
			Image = closedImage;
			Y += (openImage.Height - closedImage.Height);
			PixGame.Instance.PlaySound( "OpenWindow", Volume );
			open = false;
		}
	}
}
