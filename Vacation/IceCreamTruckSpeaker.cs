/*
 * A speaker loops the ice cream music at a volume tied to the entity's Volume and emits a note
 * particle every 0.3125 seconds while the music is audible. When the player interacts with it, the
 * save marks it as silenced from then on. For five seconds the player is frozen, the volume flips
 * between full and mute at random intervals and the player's pose switches. After that the music
 * stops, the player is released and the vendor and the player each speak a line. The loop starts
 * when the speaker is added to the game, unless it is already silenced, and stops when the speaker
 * is removed.
 */
using System;
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;

namespace Vacation {
   public class IceCreamTruckSpeaker : InteractableEntity {
      /// <summary>
      /// Read from the save on add and set by Interact. Nothing here sets it back to false.
      /// </summary>
      public bool Sabotaged { get; private set; }

      float nextNoteSeconds;
      PixSoundInstance music;

      /// <summary>
      /// sabotageSeconds counts down the five-second act, flipSeconds times each volume toggle, and
      /// volume is the 0 or 1 multiplier applied to Volume.
      /// </summary>
      float sabotageSeconds;
      float flipSeconds;
      float volume;

      public override string ActionString {
         get { return Sabotaged ? null : "Jiggle Loose Wire"; }
      }

      public IceCreamTruckSpeaker()
         : base("IceCreamTruckSpeaker") {
      }
      
      public override void AddedToGame() {
         base.AddedToGame();
         
         VolumeDecayFactor = 70f;

         Sabotaged = PixSaveState.HasKey("IceCreamTruckSpeakerSilenced");

         // The null check stops a repeated add from starting a second loop. Volume starts at zero,
         // and Update sets the real level.
         if (music == null && !Sabotaged) {
            music = PixGame.Instance.StartSound("IceCream", true);
            music.SetVolume(0f);
            nextNoteSeconds = 0f;
            UpdateNote();
         }
      }

      public override void RemovedFromGame() {
         base.RemovedFromGame();
         if (music != null) {
            music.Stop();
            music = null;
         }
      }

      public override void Interact(RoomObject entity) {
         if (entity is AdventurePlayer) {
            // Only the first interaction counts. The save is written at once so the speaker stays
            // silent on later visits.
            if (!Sabotaged) {
               Sabotaged = true;
               PixSaveState.SetBool("IceCreamTruckSpeakerSilenced", true);
               PixSaveState.Save();

               sabotageSeconds = 5f;

               AdventureGameState.Instance.Player.Freeze();
            }
         }
      }

      void UpdateNote() {
         nextNoteSeconds += 0.3125f;
      }

      public override void Update(float secondsElapsed) {
         base.Update(secondsElapsed);

         if (Sabotaged) {

            if (music != null) {
               sabotageSeconds -= secondsElapsed;

               // Stopping and clearing the music also ends this branch on later frames.
               if (sabotageSeconds < 0f) {
                  AdventureGameState.Instance.Player.Unfreeze();
                  IceCreamVendor.Instance.SayText("Speaker's acting up again.\nOh, well...", 2f, delegate() {
                     AdventureGameState.Instance.Player.SayText("Much better!");
                  });

                  music.Stop();
                  music = null;
               } else {
                  flipSeconds -= secondsElapsed;

                  if (flipSeconds < 0f) {
                     // Toggles between 1 and 0. The next flip comes after 0.2 seconds plus half of
                     // a random draw.
                     volume = 1f - volume;
                     flipSeconds = 0.2f + PixGame.Random.Next() * 0.5f;

                     AdventureGameState.Instance.Player.SwitchPose();
                  }
               }
            }

         } else {
            volume = 1f;
         }

         if (music != null) {
            music.SetVolume(Volume * volume);
         }

         // The note timer always runs, but a note is emitted only while music exists and is not
         // muted. UpdateNote adds to the timer instead of resetting it, which keeps the beat
         // spacing steady.
         nextNoteSeconds -= secondsElapsed;
         if (nextNoteSeconds < 0f) {
            if (music != null && volume > 0f) {
               InGame.Instance.NoteParticleSystem.Emit("MusicNote", X, Y, -PixGame.PixelScale * 5, 0f, Depth - 0.01f, PixColor.White);
            }

            UpdateNote();
         }
      }

   }
}
