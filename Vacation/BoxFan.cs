/*
 * Runs an animated fan whose speed ramps toward MaxSpeed while running and toward zero when
 * stopped, at 5 units per second either way. The spin animation and a looping sound track that
 * speed. TurnOn and TurnOff only flip the flag, and Update moves the speed gradually, so the fan
 * spins up and winds down over several seconds.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class BoxFan : InteractableEntity {
		public static BoxFan Instance { get; private set; }

		private PixSoundInstance fanSound;

		private bool running = true;

		public float FanSpeed { get; private set; }

		public float MaxSpeed { get; private set; }

		public override string LookAtString {
			get {
				return FanSpeed>0 ? "It's keeping the\nroom cool." : "It's not running.";
			}
		}

		public BoxFan() {
			Animation = new PixAnimation( PixGame.Instance.GetImage( "BoxFan" ), PixGame.PixelScale * 9, PixGame.PixelScale * 10 );
			Animation.AddSequence( "Blow", new int[] {0,1}, MaxSpeed, true );
			Animation.PlaySequence( "Blow" );
			// MaxSpeed is still 0 here. AddedToGame sets FanSpeed again from the running flag.
			FanSpeed = MaxSpeed;
			MaxSpeed = 25;
			Name = "Box Fan";
			Instance = this;
		}

		public override void AddedToGame() {
			base.AddedToGame();
			FanSpeed = running ? MaxSpeed : 0;
			// The loop starts silent, and Update scales its volume by FanSpeed / MaxSpeed, so it
			// is at full volume only at top speed.
			fanSound = PixGame.Instance.StartSound( "BoxFan", true );
			fanSound.SetVolume( 0 );
		}

		public override void RemovedFromGame() {
			base.RemovedFromGame();
			if(fanSound!=null) {
				fanSound.Stop();
				fanSound = null;
			}
		}

		public override void Update( float secondsElapsed ) {
			base.Update( secondsElapsed );
			if(FanSpeed<MaxSpeed&&running) {
				// Example: from 0, reaching 25 takes about 5 seconds, and the clamp stops any
				// overshoot on the last frame.
				FanSpeed += secondsElapsed * 5;
				if(FanSpeed>MaxSpeed) {
					FanSpeed = MaxSpeed;
				}
			}
			if(FanSpeed>0&&!running) {
				FanSpeed -= secondsElapsed * 5;
				if( FanSpeed < 0 ) FanSpeed = 0;
			}
			Animation.CurrentSequence.AnimationSpeed = FanSpeed;
			if(fanSound!=null) {
				fanSound.SetVolume( Volume * ( FanSpeed / MaxSpeed ) );
			}
		}

		public void TurnOff() {
			running = false;
		}
		public void TurnOn() {
			running = true;
		}
	}
}
