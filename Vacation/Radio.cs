/*
 * A radio that is part of the bait-shop puzzle. It plays looping music only while the save state
 * has "ActOne" but not "ActTwo". Using it while the Parrot is eating switches it to static and
 * makes the BaitSeller start fixing it, which is the window BaitBucket uses to let the player take
 * a sardine. Fix restores the music. Update keeps the volume in step and emits note particles at a
 * fixed interval while any sound is active.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation {
	public class Radio : InteractableEntity {
		public static Radio Instance { get; private set; }

		public bool PlayingMusic { get; private set; }

		public override string ActionString {
			get {
				return PlayingMusic ? "Turn Radio Dial" : base.ActionString;
			}
		}

		public override string LookAtString {
			get {
				return PlayingMusic ? "It's playing\nsome music." : "It isn't\nturned on.";
			}
		}

		private PixSoundInstance radioSong;

		public Radio() {
			Image = PixGame.Instance.GetImage( "Radio" );
			Name = "Radio";
			Instance = this;
		}

		public override void AddedToGame() {
			base.AddedToGame();
			// The null check keeps the music from being started twice if the radio is added to the
			// game again before it is removed.
			if( PixSaveState.HasKey( "ActOne" ) && !PixSaveState.HasKey( "ActTwo" ) ) {
				PlayingMusic = true;
				if( radioSong == null ) {
					radioSong = PixGame.Instance.StartSound( "Bomba", true );
					// The song starts silent, and the next Update raises it to Volume.
					radioSong.SetVolume( 0 );
					UpdateNote();
				}
			}
		}

		public override void RemovedFromGame() {
			base.RemovedFromGame();
			if( radioSong != null ) {
				radioSong.Stop();
				radioSong = null;
			}
		}

		public override void SetScene( PixScene scene ) {
			base.SetScene( scene );
		}

		private float nextNoteSeconds;

		private void UpdateNote() {
			// The interval is added to the remaining time, so small overshoots carry over and the
			// timing does not drift.
			nextNoteSeconds += 0.60301507f;
		}

		public override void Interact( RoomObject entity ) {
			if( PlayingMusic ) {
				if( entity is AdventurePlayer ) {
					// While the parrot is eating it can't stop the player. Otherwise it pecks, and
					// the music keeps playing.
					if( Parrot.Instance.Eating ) {
						Parrot.Instance.SayText( "<Mmmph!>" );
						radioSong.Stop();
						radioSong = PixGame.Instance.StartSound( "Static", true );
						radioSong.SetVolume( Volume );
						PlayingMusic = false;
						BaitSeller.Instance.FixRadio();
					} else {
						Parrot.Instance.Peck();
					}
				}
			} else {
				base.Interact( entity );
			}
		}

		public void Fix() {
			// The parrot goes back to bobbing and the song restarts from a fresh sound instance,
			// replacing the static.
			Parrot.Instance.Animation.PlaySequence( "BobToMusic" );
			if( radioSong != null ) {
				radioSong.Stop();
			}
			radioSong = PixGame.Instance.StartSound( "Bomba", true );
			radioSong.SetVolume( Volume );
			PlayingMusic = true;
		}

		public override void Update( float secondsElapsed ) {
			base.Update( secondsElapsed );
			if( radioSong != null ) {
				radioSong.SetVolume( Volume );
				nextNoteSeconds -= secondsElapsed;
				// Notes are emitted whenever any radio sound exists, including the static.
				if(nextNoteSeconds<0) {
					InGame.Instance.NoteParticleSystem.Emit( "MusicNote", X+PixGame.PixelScale*5,Y,Depth-0.01f );
					UpdateNote();
				}
			}
		}
	}

}
