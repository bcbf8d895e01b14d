/*
 * Wind-up mouse inventory item. Interact winds it for five seconds with a looping sound, and while
 * it is on the ground and wound it runs at a fixed speed in the direction it faces. Winding it in
 * the cat's room freezes the player and sets the cat chasing it; when the winding runs out, an
 * awake cat is sent back to its cushion and the player is unfrozen. At the room's StartMoveX it
 * passes through an open DoorstopDoor, vanishing in the Bookshop or moving into the connected room
 * elsewhere.
 */
using System;
using System.Linq;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Mouse : InventoryItem
    {
        /// <summary>
        /// Remaining run time in seconds; zero or less means the mouse is unwound.
        /// </summary>
        public float windSeconds;
        private PixSoundInstance mouseSound;

        public Mouse()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage( "Mouse"), PixGame.PixelScale * 7, PixGame.PixelScale * 7);
            Animation.AddSequence("MoveLeft", new int[] { 0 }, 0f, false);
            Animation.AddSequence("MoveRight", new int[] { 1 }, 0f, false);

            Name = "Wind-up mouse";
            IsInteractable = true;
            ActionString = "Wind mouse";
        }

        /// <summary>
        /// Removing the mouse from play stops it and its sound, so nothing keeps running out of
        /// view.
        /// </summary>
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            DX = 0;
            windSeconds = 0;
            StopSound();
        }

        private void StopSound()
        {
            if(mouseSound != null)
            {
                mouseSound.Stop();
                mouseSound = null;
            }
        }

        public override void Hit()
        {
            
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (OnGround)
            {
                // The countdown and movement run only on the ground, so a falling mouse keeps its
                // remaining time.
                if (windSeconds > 0)
                {
                    windSeconds -= secondsElapsed;
                    if (windSeconds <= 0)
                    {
                        StopSound();
                        // The cat is redirected only if it is awake, the mouse is still visible
                        // and the mouse is in the Bookshop.
                        if (Visible && Room is Bookshop)
                        {                            
                            if (!Cat.Instance.Sleeping)
                            {
                                Cat.Instance.SetTarget((Room as Bookshop).Cushion);
                                AdventureGameState.Instance.Player.SayText("Hmmm...");
                                AdventureGameState.Instance.Player.Unfreeze();
                            }
                        }
                    }
                    // The speed is still set on the frame the timer expires; after that, DX is no
                    // longer set here.
                    DX = PixGame.PixelScale * 30;
                    if (Animation.CurrentSequence.Name == "MoveLeft")
                    {
                        DX = -DX;
                    }
                }

                // Doors are checked only once the mouse is at or left of StartMoveX, and the loop
                // stops at the first open DoorstopDoor it touches.
                if(X <= Room.StartMoveX)
                {
                    foreach(var door in Room.Doors)
                    {
                        if(door is DoorstopDoor && PixelCollision.CheckCollision(this, door))
                        {
                            var doorstop = door as DoorstopDoor;
                            if (doorstop.Open)
                            {
                                if (Room is Bookshop)
                                {
                                    // In the Bookshop the mouse is hidden and made non-colliding
                                    // rather than moved, so it stays in that room.
                                    Visible = false;
                                    CollisionEnabled = false;
                                }
                                else
                                {
                                    Room.RemoveObject(this);
                                    // Elsewhere it moves to the other door's room, at that door's
                                    // X and on that room's floor, and is unwound.
                                    Room = doorstop.OtherDoor.Room;
                                    X = doorstop.OtherDoor.X;
                                    FloorLevel = Room.FloorMid;
                                    Room.AddObject(this, FloorLevel);
                                    windSeconds = 0;
                                }
                                StopSound();
                                break;
                            }
                        }
                    }
                }
            }

            if(mouseSound != null)
            {
                // Volume scales with speed as Speed/PixelScale times .01, capped at 1; running at
                // 30 scaled pixels it plays at 0.3 of Volume.
                mouseSound.SetVolume(Volume * Math.Min(Speed / PixGame.PixelScale * .01f, 1));
            }
        }

        public override void Drop(RoomObject entity, bool useMomentum)
        {
            base.Drop(entity, useMomentum);
            windSeconds = 0;
            // The mouse faces the direction it was thrown; a drop with DX of zero makes it face
            // left.
            if (DX > 0)
            {
                Animation.PlaySequence("MoveRight");
            }
            else
            {
                Animation.PlaySequence("MoveLeft");
            }
        }

        public override void Interact(RoomObject entity)
        {
            // A mouse held in a container cannot be wound.
            if (Container != null)
            {
                AdventureGameState.Instance.Player.SayText("Not when it isn't\non the ground.");
            }
            else
            {
                if (mouseSound == null)
                {
                    mouseSound = PixGame.Instance.StartSound("Mouse", true);
                    // The sound starts silent, and Update sets the real volume from the mouse's
                    // speed.
                    mouseSound.SetVolume(0);
                }
                // Winding again resets the time to five seconds and reuses any sound already
                // playing.
                windSeconds = 5;
                if (Room == Cat.Instance.Room)
                {
                    Cat.Instance.SetTarget(this);
                    AdventureGameState.Instance.Player.Freeze();
                    AdventureGameState.Instance.Player.Stop();
                    AdventureGameState.Instance.Player.SayText("Let's see how this\nplay's out...");
                }
            }
        }
    }
}
