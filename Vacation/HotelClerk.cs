/*
 * Drives the hotel clerk, who bustles at the lobby desk, walks to doors and knocks, and goes back
 * to the desk after enough knocks. If the player is in his room while he runs to or knocks on a
 * door in HotelHallway1, a short frozen exchange interrupts him and then sends him back to the
 * desk. A separate cafe class is interactable scenery that loops a coffee animation.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class HotelClerk : BehavingActor
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created clerk.
        /// </summary>
        static HotelClerk instance;
        public static HotelClerk Instance
        {
            get { return HotelClerk.instance; }
        }

        /// <summary>
        /// Counts knock frames since the clerk last reached a door. FoundTarget resets it to zero.
        /// </summary>
        int numKnocks = 0;

        public HotelClerk()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("HotelClerk"), 9 * PixelScale, 19 * PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 }, 0, false);
            Animation.AddSequence("Bustle", new int[] { 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0, 2, 2, 0 }, 1, true);
            Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 0, true);
            Animation.AddSequence("WalkRight", new int[] { 5, 6 }, 0, true);
            Animation.AddSequence("Knock", new int[] { 7, 7, 7, 8, 8, 8, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7, 7}, 6, true, Knock);
            RunSpeed = 150 * PixelScale;
            Depth = 0.8f;
            Name = "Hotel Clerk";
            LookAtString = "He doesn't seem very\nexcited to be here.";

            instance = this;
        }

        void Knock()
        {
            // Acts only while the shown frame is image 8. On the tenth count (more than nine), the
            // clerk complains and heads for the lobby desk. Before that, each count plays a knock
            // at the louder of his own volume and the volume of the far side of his room's first
            // door.
            if (Animation.CurrentSequence.Frames[Animation.CurrentFrame] == 8)
            {
                numKnocks++;
                if (numKnocks > 9)
                {
                    SayText("Humph!", 2);
                    StartFindObject((AdventureGameState.Instance.GetRoom("HotelLobby") as HotelLobby).Desk);
                }
                else
                    PixGame.Instance.PlaySound("DoorKnock", Math.Max(Volume, Room.Doors[0].OtherDoor.Volume));
            }
        }

        public override void AddedToGame()
        {
 	        base.AddedToGame();
            Animation.PlaySequence("Bustle");
        }

        protected override void FoundTarget(RoomObject target)
        {
 	         base.FoundTarget(target);
             // Reaching the desk resumes bustling. Reaching any door stops him and starts a fresh
             // knock cycle with the count back at zero.
             if (target == (AdventureGameState.Instance.GetRoom("HotelLobby") as HotelLobby).Desk)
             {
                 DX = 0;
                 Behavior = EActorBehavior.None;
                 Animation.PlaySequence("Bustle");
             }
             else if (target is Door)
             {
                 DX = 0;
                 Behavior = EActorBehavior.None;
                 numKnocks = 0;
                 Animation.PlaySequence("Knock");
             }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
             // True when the clerk is running to a door in HotelHallway1, or is knocking there,
             // and the player's current room is the clerk's room.
             if (
                 (
                    (Behavior == EActorBehavior.RunningTo && targetObject is Door && targetObject.Room == AdventureGameState.Instance.GetRoom("HotelHallway1"))
                    ||
                    (Animation.CurrentSequence.Name == "Knock" && Room == AdventureGameState.Instance.GetRoom("HotelHallway1"))
                )
                && 
                 AdventureGameState.Instance.CurrentRoom == Room
                )
            {
                AdventureGameState.Instance.Player.Freeze();
                AdventureGameState.Instance.Player.Stop();
                // Clearing RunningTo and switching away from the Knock sequence removes both
                // triggers, so the exchange starts once rather than on every frame.
                Instance.Behavior = EActorBehavior.None;
                Instance.Stop();
                Instance.Animation.PlaySequence("Stand");

                // Nested callbacks play the lines in order. The player stays frozen until the last
                // callback, which also sends the clerk back to the desk.
                Instance.SayText("Yes?", 2, () =>
                    AdventureGameState.Instance.Player.SayText("Uh...\nNevermind.", 2, () =>
                    {
                        AdventureGameState.Instance.Player.Unfreeze();
                        Instance.StartFindObject((AdventureGameState.Instance.GetRoom("HotelLobby") as HotelLobby).Desk);
                        AdventureGameState.Instance.Player.SayText("He sure is quick.", 2);
                    }));
            }
        }

        public bool CheckSafety()
        {
            // Returns false only when the clerk is in HotelHallway2 while the player is in
            // HotelRooms2.
            if (Room == AdventureGameState.Instance.GetRoom("HotelHallway2") && AdventureGameState.Instance.CurrentRoom == AdventureGameState.Instance.GetRoom("HotelRooms2"))
            {
                return false;
            }
            return true;

        }
    }

    public class HotelClerkInCafe : InteractableEntity
    {
        public HotelClerkInCafe()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("HotelClerkInCafe"), PixelScale * 8, PixelScale * 17);
            Animation.AddSequence("SipCoffee", new int[] { 0, 0, 1, 0, 1, 1 }, 0.5f, true);
            Animation.PlaySequence("SipCoffee");
            Depth = 0.65f;
            Name = "Hotel Clerk";
            LookAtString = "He's on his\ncoffee break.";
        }
    }
}
