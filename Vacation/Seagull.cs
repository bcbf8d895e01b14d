/*
 * A single seagull that moves between shared perch points. It sits and idles with random
 * animations, and it flies off when the player or a moving object touches it, or by a small random
 * chance. A flight to a far perch is broken into random hops of bounded size, and a flight can
 * also track a Target or end in an ArriveAction set by other code. Separately, a countdown drops a
 * BirdShit object whenever the gull is in the player's room. Its Room is worked out from its
 * position, so the room changes as the gull crosses from one room to another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class Seagull : RoomObject
    {
        /// <summary>
        /// Static, so perches registered through AddPerch are shared and indexed by the perch
        /// field.
        /// </summary>
        static List<Vector2> Perches = new List<Vector2>();

        /// <summary>
        /// Limit on each axis of one hop toward a distant perch.
        /// </summary>
        private float maxFlight = PixGame.PixelScale * 40;        
        private float flySpeed = PixGame.PixelScale * 20;

        private int perch;
        private Vector2 flyTo;
        private bool flyToPerch = false;

        private float secondsToShit;

        public static Seagull Instance { get; private set; }

        public ESeagullState State { get; private set; }

        public RoomObject Target { get; set; }

        public Action ArriveAction { get; set; }

        public bool CanFly { get; set; }

        public override Room Room
        {
            get
            {
                // With no base room it reports MainStreetEnd. Otherwise it returns the room in the
                // same Zone that contains X, looked up at y -10, so the room follows the gull's
                // horizontal position.
                if(base.Room == null)
                    return AdventureGameState.Instance.GetRoom("MainStreetEnd");
                return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
            }
            set
            {
                base.Room = value;
            }
        }

        public Seagull()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage( "Seagull"), 10 * PixGame.PixelScale, 8 * PixGame.PixelScale);
            Animation.AddSequence("Perch", new int[] { 0 }, 0f, false);
            Animation.AddSequence("Turn", new int[] { 1 }, 1f, false);
            Animation.AddSequence("Bob", new int[] { 2 }, 1f, false);
            Animation.AddSequence("FlyRight", new int[] { 3, 4 }, 0f, true);
            Animation.AddSequence("FlyLeft", new int[] { 5, 6 }, 0f, true);
            Animation.AddSequence("Peck", new int[] { 0, 0, 0, 7, 8, 7, 8 }, 1f, true);

            SetCollisionGroup("Seagull");

            Depth = 0.1f;

            CanFly = true;

            secondsToShit = 10 + PixGame.Random.Next(5);

            Instance = this;
        }

        public void ChooseRandomPerch()
        {
            perch = PixGame.Random.Next(Perches.Count);
            Perch();
        }

        public static int AddPerch(Vector2 position)
        {
            Perches.Add(position);
            return Perches.Count - 1;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // A Y of zero is taken to mean the gull has not been placed, so it gets a random
            // perch. A pecking gull is left where it is.
            if (Y == 0)
            {
                ChooseRandomPerch();
            }
            if(State != ESeagullState.Pecking)
                Perch();
        }

        public void Perch(int perch)
        {
            this.perch = perch;
            Perch();
        }

        private void Perch()
        {
            // The gull is centred horizontally on the perch point with its bottom resting on it,
            // and its motion stops.
            X = Perches[perch].X - Width / 2;            
            Y = Perches[perch].Y - Height;
            DX = DY = 0;

            State = ESeagullState.Perched;

            Animation.PlaySequence("Perch");
        }

        public void FlyToNewPerch()
        {
            // Keeps drawing until the index differs from the current perch, so the loop only ends
            // when there are at least two perches.
            int newPerch;
            do
            {
                newPerch = PixGame.Random.Next(Perches.Count);
            }
            while (newPerch == perch);

            perch = newPerch;

            FlyTowardPerch();
        }

        private void FlyTowardPerch()
        {
            Squack();            
            State = ESeagullState.Flying;

            // Example: a perch 30 scaled pixels away is under 40, so the gull heads straight for a
            // point half its height above the perch. That puts its MidPoint there, and Perch()
            // takes over on arrival.
            if(Vector2.Distance(MidPoint, Perches[perch]) < PixGame.PixelScale * 40)
            {
                flyTo = new Vector2(Perches[perch].X, Perches[perch].Y - Height / 2);
                flyToPerch = true;
            }
            else
            {
                // For a far perch, the offset toward it is clamped to plus or minus maxFlight on
                // each axis, and then each axis gets a jitter of -maxFlight/2 plus Next() times
                // maxFlight. Example: a perch 200 scaled pixels to the right gives fx of 40 before
                // the jitter.
                float fx = PixUtil.Clamp(Perches[perch].X - MidX, -maxFlight, maxFlight);
                float fy = PixUtil.Clamp(Perches[perch].Y - MidY, -maxFlight, maxFlight);

                fx += -maxFlight * .5f + PixGame.Random.Next() * maxFlight;
                fy += -maxFlight * .5f + PixGame.Random.Next() * maxFlight;

                // Each hop goes at most 100 scaled pixels up and 40 down.
                fy = PixUtil.Clamp(fy, -PixGame.PixelScale * 100, PixGame.PixelScale * 40);

                flyTo = MidPoint + new Vector2(fx, fy);

                flyToPerch = false;
            }
        }

        public void FlyToTarget(RoomObject target)
        {
            Target = target;
            // flyTo is refreshed from Target on every Flying frame, so the gull tracks a target
            // that moves.
            flyTo = target.MidPoint;
            State = ESeagullState.Flying;
        }

        public void FlyTo(Vector2 position)
        {
            flyTo = position;
            State = ESeagullState.Flying;
        }

        public void Squack()
        {
            Squack(false);
        }

        public void Squack(bool fullVolume)
        {
            float volume = fullVolume ? 1 : Volume;
            if (PixGame.Random.Next() < 0.5f)
            {
                PixGame.Instance.PlaySound("Seagull1", volume);
            }
            else
            {
                PixGame.Instance.PlaySound("Seagull2", volume);
            }
        }

        public void SetShitSeconds(float seconds)
        {
            secondsToShit = seconds;
        }

        public void Peck()
        {
            Animation.PlaySequence("Peck");
            State = ESeagullState.Pecking;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            secondsToShit -= secondsElapsed;

            // A drop happens when the timer runs out, or early during its last 5 seconds if the
            // gull's middle is within 5 scaled pixels horizontally of the player's X.
            if(secondsToShit < 0 || (secondsToShit < 5 && Math.Abs(MidX - AdventureGameState.Instance.Player.X) < PixGame.PixelScale * 5))
            {
                // The dropping only spawns in the player's room, but the timer resets either way.
                if(Room == AdventureGameState.Instance.Player.Room)
                {
                    BirdShit shit = new BirdShit();
                    // The dropping appears at the rear edge relative to the flight direction and
                    // takes half the gull's horizontal speed.
                    if (DX < 0)
                    {
                        shit.X = BoundingBox.Right - PixGame.PixelScale * 3;
                    }
                    else
                    {
                        shit.X = X + PixGame.PixelScale;
                    }
                    shit.DX = DX * .5f;
                    shit.Y = BoundingBox.Bottom - PixGame.PixelScale;
                    shit.Room = Room;
                    PixGame.Instance.AddObject(shit);
                }
                secondsToShit = 10 + PixGame.Random.Next(5);
            }

            switch (State)
            {
                case ESeagullState.Perched:
                    // && binds tighter than ||, so Target == null only gates the player check. A
                    // MovingActor or MovingRoomObject in the Interactable group scares the gull
                    // even when a Target is set.
                    if (Target == null && PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player) || Scene.CheckCollision(this, "Interactable") is MovingActor || Scene.CheckCollision(this, "Interactable") is MovingRoomObject)
                    {
                        FlyToNewPerch();
                    }
                    else
                    { 
                        // Each frame there is a 0.004 chance of starting an idle animation: three
                        // times in four it is Turn, otherwise Bob with a squawk. Only when that
                        // roll fails and CanFly is set is there a 0.0005 chance of flying off.
                        // Idle animations start only from the Perch sequence.
                        if(Animation.CurrentSequence.Name == "Perch" && PixGame.Random.Next() < .004f)
                        {
                            if (PixGame.Random.Next() < .75f)
                            {
                                Animation.PlaySequence("Turn", loop: true);
                            }
                            else
                            {
                                Animation.PlaySequence("Bob", loop: true);
                                Squack();
                            }
                            Animation.CurrentSequence.AnimationSpeed = .5f + PixGame.Random.Next();
                        }
                        else if (CanFly && PixGame.Random.Next() < .0005f)
                        {
                            FlyToNewPerch();
                        }
                    }
                    break;
                case ESeagullState.Flying:
                    if (Target != null && PixelCollision.CheckCollision(this, Target))
                    {
                        // A sardine target is eaten: it is removed from the room and the gull
                        // leaves for a new perch.
                        if (Target is Sardine)
                        {
                            Room.RemoveObject(Target);
                            Target = null;
                            FlyToNewPerch();
                            break;
                        }
                    }
                    if(Target != null)
                        flyTo = Target.MidPoint;
                    // Arrival means being within one scaled pixel. This check comes before
                    // Normalize, so the direction vector is never zero there. ArriveAction takes
                    // priority, then perching, and otherwise the gull starts its next hop toward
                    // the same perch.
                    if(Vector2.Distance(MidPoint, flyTo) < PixGame.PixelScale)
                    {
                        // ArriveAction is not cleared here, so it stays set and runs again on
                        // every later arrival.
                        if(ArriveAction != null)
                        {
                            ArriveAction.Invoke();
                            break;
                        }
                        if (flyToPerch)
                        {
                            Perch();
                            break;
                        }
                        FlyTowardPerch();
                        break;
                    }
                    Vector2 dif = flyTo - MidPoint;
                    dif.Normalize();
                    dif *= flySpeed;

                    DX = dif.X;
                    DY = dif.Y;
                    if(DX > 0 && Animation.CurrentSequence.Name != "FlyRight")
                    {
                        Animation.PlaySequence("FlyRight");
                    }
                    else if(DX < 0 && Animation.CurrentSequence.Name != "FlyLeft")
                    {
                        Animation.PlaySequence("FlyLeft");
                    }
                    // Wingbeat speed follows the actual Speed; flying at flySpeed of 20 scaled
                    // pixels gives 4.
                    Animation.CurrentSequence.AnimationSpeed = Speed / PixGame.PixelScale * .2f;
                    break;
            }
        }
    }
}
