/*
 * Windows that act as doors once opened. The first use opens the window and also its paired
 * OtherDoor, and later uses pass through via Door's behaviour. Only the player may go through. The
 * two subclasses set the image and frame size and map the Closed and Open sequences to different
 * frame indices.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class Window : Door {
		public bool IsOpen { get; private set; }

		public Window() {
			// The open check rejects everything but the player.
			OpenAction = ( PixEntity entity ) => {
				if( !(entity is AdventurePlayer) ) return false;
				return true;
			};
		}

		public override string ActionString {
			get {
				if(!IsOpen) {
					return "Open Window";
				} else {
					return "Climb through Window";
				}
			}
		}

		public override void Interact( RoomObject entity ) {
			if(!IsOpen) {
				Open();
			} else
				base.Interact( entity );
		}

		public void Open() {
			Animation.PlaySequence( "Open" );
			IsOpen = true;
			PixGame.Instance.PlaySound( "OpenWindow" );
			// The IsOpen check stops the two windows from calling Open on each other endlessly.
			// OtherDoor must be a Window, or the cast gives null.
			if(!(OtherDoor as Window).IsOpen) ( OtherDoor as Window ).Open();
		}
	}

	public class SideWindow : Window {
		public SideWindow(string imageName) {
			Animation = new PixAnimation( PixGame.Instance.GetImage( imageName ), PixGame.PixelScale * 7, PixGame.PixelScale * 18 );
			// The side window image has the open frame at index 0 and the closed frame at index 1.
			Animation.AddSequence( "Closed", new int[] { 1 }, 0, false );
			Animation.AddSequence( "Open", new int[] { 0 }, 0, false );
			Animation.PlaySequence( "Closed" );
		}
	}

	public class OutsideWindow : Window {
		public OutsideWindow() {
			Animation = new PixAnimation( PixGame.Instance.GetImage( "WindowOutside" ), PixGame.PixelScale * 16, PixGame.PixelScale * 18 );
			// Unlike SideWindow, this constructor does not start the Closed sequence.
			Animation.AddSequence( "Closed", new int[] { 0 }, 0, false );
			Animation.AddSequence( "Open", new int[] { 1 }, 0, false );
		}
	}

}
