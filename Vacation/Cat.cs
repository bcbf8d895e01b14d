/*
 * Bookshop cat that sleeps on the cushion until SetTarget wakes it, then hops along the floor in
 * short random lunges biased toward its Target. Mouse.Interact makes the wind-up mouse the target,
 * and Mouse.Update later points the cat back at the cushion, where Update puts it to sleep again.
 * If the cat reaches StartMoveX while the room's first door is an open DoorstopDoor, it sets
 * ReleasedCat in the save state, leaves the room, sends the BookstoreClerk after it and puts a
 * SciFiBook on the bookshop counter.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Cat : MovingRoomObject
    {
        /// <summary>
        /// Shared by every cat, and both meow sounds have equal weight.
        /// </summary>
        static RandomBucket<string> meowBucket = new RandomBucket<string>(PixGame.Random).Add("Meow1", 1).Add("Meow2", 1);

        /// <summary>
        /// Gravity applies only while the cat is awake; Sleep sets it to zero so the cat stays on
        /// the cushion.
        /// </summary>
        private float baseGravity = PixGame.PixelScale * 11 * 11;
        private bool onGround = true;
        private float lungeSeconds;

        public static Cat Instance { get; private set; }

        public bool Sleeping { get; private set; }

        public RoomObject Target { get; private set; }

        public override string ActionString
        {
            get
            {
                return Sleeping ? "Pet cat" : null;
            }
        }

        public Cat()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage( "Cat"), 10 * PixGame.PixelScale, 9 * PixGame.PixelScale);
            Animation.AddSequence("StandRight", new int[] { 0 }, 0f, false);
            Animation.AddSequence("DuckRight", new int[] { 1 }, 2f, false);
            Animation.AddSequence("JumpUpRight", new int[] { 2 }, 0f, false);
            Animation.AddSequence("JumpDownRight", new int[] { 3 }, 0f, false);
            Animation.AddSequence("Lounge", new int[]{7, 7, 7, 7, 6, 6, 7, 7, 7, 7, 7, 6, 7}, 1f, true);

            Animation.AddSequence("StandLeft", new int[] { 7 }, 0f, false);
            Animation.AddSequence("DuckLeft", new int[] { 6 }, 2f, false);
            Animation.AddSequence("JumpUpLeft", new int[] { 5 }, 0f, false);
            Animation.AddSequence("JumpDownLeft", new int[] { 4 }, 0f, false);

            Depth = .4f;

            Instance = this;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            Sleep();
        }

        public void SetTarget(RoomObject target)
        {
            PixGame.Instance.PlaySound(meowBucket.Choose());
            Gravity = baseGravity;
            Target = target;
            Sleeping = false;
        }

        public void Sleep()
        {
            // Places the cat one scaled pixel in from the cushion's left edge, with its bottom one
            // scaled pixel below the cushion's top. This assumes Room is a Bookshop.
            X = (Room as Bookshop).Cushion.X + PixGame.PixelScale;
            Y = (Room as Bookshop).Cushion.Y - Height + PixGame.PixelScale;
            DX = 0;
            DY = 0;
            Gravity = 0;
            Sleeping = true;

            Animation.PlaySequence("Lounge");
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);
            if (Sleeping)
            {
                // Petting reacts only while the Lounge sequence plays, so a pet during any other
                // sequence gets no meow.
                if (Animation.CurrentSequence.Name == "Lounge")
                {
                    PixGame.Instance.PlaySound(meowBucket.Choose());
                    Animation.PlaySequence("DuckLeft", 0, true);
                }
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // This check runs before the floor and lunge logic and returns early, so once the cat
            // is within two scaled pixels of the cushion's middle it snaps onto the cushion and
            // nothing else runs this frame.
            if(Target == (Room as Bookshop).Cushion)
            {
                if(Math.Abs((Room as Bookshop).Cushion.MidX - X) < PixGame.PixelScale * 2)
                {
                    Sleep();
                    return;
                }
            }

            // Landing clamps the cat to FloorMid, stops all motion and swaps a rising jump frame
            // for the matching stand frame; setting onGround re-arms the lunge timer.
            if (Y + height > Room.FloorMid)
            {
                DX = 0;
                DY = 0;
                Y = Room.FloorMid - height;
                if (Animation.CurrentSequence.Name == "JumpUpRight")
                    Animation.PlaySequence("StandRight");
                else if (Animation.CurrentSequence.Name == "JumpUpLeft")
                    Animation.PlaySequence("StandLeft");

                onGround = true;
            }

            if (!Sleeping && onGround)
            {
                // The timer runs only on the ground, and each lunge clears onGround, so at most
                // one jump starts per landing.
                lungeSeconds -= secondsElapsed;
                if(lungeSeconds < 0)
                {
                    onGround = false;

                    if(PixGame.Random.Next() < .5f)
                    {
                        PixGame.Instance.PlaySound(meowBucket.Choose(), Volume);
                    }

                    bool right = PixGame.Random.Next() < .5f;

                    // With a target, the jump direction follows the sign of dif whenever the test
                    // passes; otherwise it stays the random coin flip.
                    if (Target != null)
                    {
                        float dif = Target.MidX - MidX;
                        if (dif < PixGame.PixelScale * 40 || Room == Target.Room)
                        {
                            right = dif > 0;
                        }
                    }

                    if (right)
                    {
                        // Horizontal speed is 30 plus Next(20), times PixelScale; the left branch
                        // only negates it.
                        DX = (30 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                        Animation.PlaySequence("JumpUpRight");
                    }
                    else
                    {
                        DX = -(30 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                        Animation.PlaySequence("JumpUpLeft");
                    }
                    // A negative DY launches the cat upward; gravity brings it back to FloorMid,
                    // where the landing block ends the jump.
                    DY = -(13 + PixGame.Random.Next(20)) * PixGame.PixelScale;
                    // The next wait is .25 plus .25 times Next(), and it counts down only after
                    // the cat lands again.
                    lungeSeconds = .25f + PixGame.Random.Next() * .25f;
                }
            }

            // Assumes the room's first door is a DoorstopDoor.
            var door = Room.Doors[0] as DoorstopDoor;
            if (door.Open && X <= Room.StartMoveX)
            {
                PixSaveState.SetBool("ReleasedCat", true);
                PixSaveState.Save();
                Room.RemoveObject(this);
                // The clerk walks to the same StartMoveX, where BookstoreClerk.Update removes her
                // and unfreezes the player.
                BookstoreClerk.Instance.GoToX(Room.StartMoveX);
                BookstoreClerk.Instance.Animation.PlaySequence("WalkLeft");
                BookstoreClerk.Instance.SayText("Gingersnap!", 3);
                (AdventureGameState.Instance.GetRoom("Bookshop") as Bookshop).Counter.AddItem(new SciFiBook(), true);
            }
        }
    }
}
