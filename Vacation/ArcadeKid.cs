/*
 * Drives the arcade kid, who wanders between the Arcade room's cabinets, taking each one over by
 * setting its GamePlayer and releasing it when he leaves. Update counts down a play timer, and
 * when it runs out PlayNewCabinet picks the next cabinet and walks him there, with PlayCabinet
 * claiming it on arrival. Player interaction depends on save-state flags. The first conversation
 * runs through Talk, and handing over a full SodaCup sets the HaveTokens flag. While Talk runs,
 * the talking flag stops the play timer.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class ArcadeKid : MovingActor
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed kid.
        /// </summary>
        public static ArcadeKid Instance { get; private set; }

        /// <summary>
        /// True while Talk's two-line exchange runs; Update leaves the play timer alone during that
        /// time.
        /// </summary>
        private bool talking = false;
        /// <summary>
        /// The cabinet he is walking to or playing; PlayNewCabinet and Talk release it by clearing
        /// its GamePlayer.
        /// </summary>
        private ArcadeCabinet playingCabinet;
        /// <summary>
        /// Seconds left before he moves on. It starts at zero, so the first Update in which he is
        /// standing still sends him to a cabinet.
        /// </summary>
        private float playSeconds;

        public ArcadeKid()
        {
            Instance = this;
            Animation = new PixAnimation(PixGame.Instance.GetImage("ArcadeKid"), 7 * PixGame.PixelScale, 12 * PixGame.PixelScale);
            Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("Play", new int[] { 5, 6 });
            Animation.AddSequence("WalkRight", new int[] { 1, 2 }, 1f, true);
            Animation.AddSequence("WalkLeft", new int[] { 3, 4 }, 1f, true);
            Depth = 0.35f;
            CollisionPriority = 0.6f;
            RunSpeed = 200f * PixGame.PixelScale;
            ActionString = "Talk to Deiter Jr.";
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Only soda cups are accepted, which is what lets ItemInteract cast the item without a
            // null check.
            return item is SodaCup;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Give " + item.Name + " to Kid";
        }

        public override void ItemInteract(InventoryItem item)
        {
            SodaCup soda = item as SodaCup;
            // An empty cup changes nothing; the player just comments.
            if (!soda.Full)
            {
                AdventureGameState.Instance.Player.SayText("I should probably\nget some soda\nin it first!");
                return;
            }
            // The cup is taken and the player stays frozen until the kid's 3-second line ends and
            // the player's reply is spoken.
            AdventureGameState.Instance.Player.Item = null;
            AdventureGameState.Instance.Player.Freeze();
            SayText("Thanks!\nHere are a bunch\nof game tokens.", 3f, () =>
            {
                AdventureGameState.Instance.Player.SayText("Yes!\nNow I can play!");
                AdventureGameState.Instance.Player.Unfreeze();
            });
            // The flag is saved immediately, not in the callback, so Interact uses the thank-you
            // branch from now on.
            PixSaveState.SetBool("HaveTokens", true);
            PixSaveState.Save();
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                // Branches are checked in order, so beating the scores outranks having tokens,
                // which outranks holding a soda, which outranks having talked before; every branch
                // except the first meeting says one line and heads to another cabinet.
                if (PixSaveState.HasKey("BeatDeiter"))
                {
                    SayText("Nobody beats my\nHi Scores!");
                    PlayNewCabinet();
                }
                else if (PixSaveState.HasKey("HaveTokens"))
                {
                    SayText("Thanks for\nthe soda!");
                    PlayNewCabinet();
                }
                else if (AdventureGameState.Instance.Player.Item is SodaCup)
                {
                    SayText("Can I have\nthat soda?");
                    PlayNewCabinet();
                }
                else if (PixSaveState.HasKey("ArcadeKidTalk"))
                {
                    SayText("Get me a soda\nand I'll give you\nsome tokens.");
                    PlayNewCabinet();
                }
                else
                {
                    // The flag is set before the walk so this long talk happens once; he stops
                    // half his width left of the player, and the player stays frozen until Talk
                    // finishes.
                    PixSaveState.SetBool("ArcadeKidTalk", true);
                    AdventureGameState.Instance.Player.Freeze();
                    GoToX(AdventureGameState.Instance.Player.X - Width / 2f, Talk);
                }
            }
        }

        private void Talk()
        {
            talking = true;
            // Releases his cabinet so it is free while he talks.
            if (playingCabinet != null)
            {
                playingCabinet.GamePlayer = null;
            }
            Stop();
            Animation.PlaySequence("Stand");
            SayText("My dad owns\nthis arcade.", 3f, () =>
            {
                // The second line starts only after the first 3-second line ends, and only then is
                // the player unfrozen and play resumed.
                SayText("Get me a soda\nand I'll give you\nsome tokens.", 3f, () =>
                {
                    AdventureGameState.Instance.Player.Unfreeze();
                    talking = false;
                    PlayNewCabinet();
                });
            });
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The timer runs only while he stands still and isn't talking, so walking time doesn't
            // count toward a session.
            if (!Moving && !talking)
            {
                playSeconds -= secondsElapsed;
                if (playSeconds < 0f)
                {
                    PlayNewCabinet();
                }
            }
        }

        public void PlayNewCabinet()
        {
            if (playingCabinet != null)
            {
                // On leaving, if the cabinet's top entry isn't "DJR", EnsureDeiterHiScore is
                // called and he boasts before freeing the cabinet.
                var state = playingCabinet.GameState as HiScoreGameState;
                if (state.HiScores[0].Name != "DJR")
                {
                    state.EnsureDeiterHiScore();
                    SayText("Yes!\nNew Hi Score!");
                }
                playingCabinet.GamePlayer = null;
            }
            ArcadeCabinet choice = null;
            // Keeps the last cabinet in the list whose top score isn't "DJR"; with three cabinets
            // where the first and third lack it, the third wins.
            foreach (var cabinet in (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets)
            {
                var state = cabinet.GameState as HiScoreGameState;
                if (state.HiScores[0].Name != "DJR")
                {
                    choice = cabinet;
                }
            }
            // If every cabinet already shows "DJR" on top, random draws repeat until one differs
            // from the cabinet he just left.
            if (choice == null)
            {
                do
                {
                    choice = (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets[PixGameBase.Random.Next((AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeCabinets.Count)];
                } while (choice == playingCabinet);
            }
            playingCabinet = choice;
            GoToX(choice.MidX, PlayCabinet);
        }

        private void PlayCabinet()
        {
            // Someone else is already at this cabinet, so he chooses again.
            if (playingCabinet.GamePlayer != null)
            {
                PlayNewCabinet();
            }
            else
            {
                var state = playingCabinet.GameState as HiScoreGameState;
                if (state.HiScores[0].Name != "DJR")
                {
                    SayText("Huh? I don't have the\nHi Score!");
                }
                Animation.PlaySequence("Play");
                playingCabinet.GamePlayer = this;
                PixGame.Instance.PlaySound("CoinInsert", Volume);
                // A session lasts 20 seconds plus ten times the value from Random.Next, counted
                // down in Update.
                playSeconds = 20f + PixGameBase.Random.Next() * 10f;
            }
        }
    }
}
