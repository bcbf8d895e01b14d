/*
 * An ice cream truck that drives between LeftStopX and RightStopX. It waits 30 seconds at each
 * stop, and that timer only counts down while the player is not on top of it. The truck builds its
 * wheels, speaker and vendor sprites in its constructor, adds them to its room, and repositions
 * them at fixed offsets every Update. While it moves, the driving-vendor sprite is shown; when it
 * stops, the standing vendor, who can be collided with, takes its place.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class IceCreamTruck : MovingActor {
		public static IceCreamTruck Instance { get; private set; }
		public float LeftStopX { get => leftStopX; set => leftStopX = value; }
		public float RightStopX { get => rightStopX; set => rightStopX = value; }
		public bool PlayerOnTop { get => playerOnTop; set => playerOnTop = value; }

		public IceCreamTruck() {
			Instance = this;
			var truckImage = PixGame.Instance.GetImage("IceCreamTruck");
			Animation = new PixAnimation( truckImage, truckImage.Width / 2, truckImage.Height );
			Animation.AddSequence( "WalkLeft", new int[] { 0 } );
			Animation.AddSequence( "WalkRight", new int[] { 1 } );
			Depth = 0.35f;
			frontWheel = new IceCreamTruckWheel();
			backWheel = new IceCreamTruckWheel();
			// The parts are offset by 0.01 from the truck's depth, the wheels and speaker on one
			// side and both vendor sprites on the other.
			frontWheel.Depth = backWheel.Depth = Depth + 0.01f;
			speaker = new IceCreamTruckSpeaker();
			speaker.Depth = Depth + 0.01f;
			vendor = new IceCreamVendor();
			vendor.Depth = Depth - 0.01f;
			vendorDriving = new SimpleObject("IceCreamVendorDriving");
			vendorDriving.Depth = Depth - 0.01f;
			RunSpeed = 120 * PixGame.PixelScale;
		}

		public override void AddedToRoom() {
			base.AddedToRoom();
			Room.AddObject( frontWheel );
			Room.AddObject( backWheel );
			Room.AddObject( speaker );
			Room.AddObject( vendor );
			Room.AddObject( vendorDriving );
			// The first drive starts 30 seconds after the truck enters a room.
			secondsUntilMove = 30;
		}

		public override void GoToX( float x ) {
			base.GoToX( x, () => {
				// The wait is reset only when the truck reaches its destination. While it drives,
				// the countdown is skipped because Moving is true.
				secondsUntilMove = 30;
			} );
		}

		private float secondsUntilMove;
		private IceCreamTruckWheel frontWheel, backWheel;
		private IceCreamTruckSpeaker speaker;
		private IceCreamVendor vendor;
		private SimpleObject vendorDriving;

		private float leftStopX, rightStopX;
		private bool playerOnTop;

		public override void Update( float secondsElapsed ) {
			base.Update( secondsElapsed );
			// Wheel spin follows the truck's speed. For example, a DX of 100 gives an animation
			// speed of 10, and the wheels stop when DX is 0.
			frontWheel.Animation.CurrentSequence.AnimationSpeed = backWheel.Animation.CurrentSequence.AnimationSpeed = Math.Abs( DX ) * 0.1f;
			frontWheel.X = X + PixGame.PixelScale * 9;
			frontWheel.Y = Y + PixGame.PixelScale * 15;
			backWheel.X = X + PixGame.PixelScale * 28;
			backWheel.Y = frontWheel.Y;
			speaker.X = X + PixGame.PixelScale * 10;
			speaker.Y = Y - PixGame.PixelScale * 4;
			if(!Moving&&!PlayerOnTop) {
				secondsUntilMove-=secondsElapsed;
				if(secondsUntilMove<0) {
					// The truck heads to whichever stop it did not last target. Any destination
					// other than LeftStopX sends it left.
					if(DestinationX==LeftStopX) {
						GoToX( RightStopX );
					} else {
						GoToX( LeftStopX );
					}
				}
			}
			// The vendor sprite is chosen by DX rather than Moving, so the standing vendor appears
			// as soon as horizontal velocity reaches zero.
			if(DX!=0) {
				vendor.Visible = false;
				vendor.CollisionEnabled = false;
				vendorDriving.Visible = true;
				vendorDriving.X = X + PixGame.PixelScale * 12;
				vendorDriving.Y = Y + PixGame.PixelScale * 5;
			} else {
				vendorDriving.Visible = false;
				vendor.Visible = true;
				vendor.CollisionEnabled = true;
				vendor.X = X + PixGame.PixelScale * 28;
				vendor.Y = Y + PixGame.PixelScale * 5;
			}
		}
	}

	public class IceCreamTruckWheel:RoomObject {

		public IceCreamTruckWheel() {
			Animation = new PixAnimation( PixGame.Instance.GetImage( "IceCreamTruckWheel" ), PixGame.PixelScale * 12, PixGame.PixelScale * 11 );
			Animation.AddSequence( "Turn", new int[] { 0, 1 }, 0, true );
			Animation.PlaySequence( "Turn" );
		}
	}
}
