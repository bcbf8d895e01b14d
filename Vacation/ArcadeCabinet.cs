/*
 * Arcade cabinets that the adventure player can walk up to and play, plus the wall outlets that
 * power them. Interacting with a cabinet checks power, the HaveTokens save key and whether
 * GamePlayer is set, then pushes the cabinet's named game state. While GamePlayer is set, Update
 * plays randomly chosen cabinet sounds, and some of them toggle that actor's pose. A CabinetOutlet
 * forwards plug and unplug to its Cabinet's HasPower, and cutting power wipes that cabinet's hi
 * score table. The subclasses supply sprites, animation sequences, sound pools and the default hi
 * scores used when no saved scores load.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    /// <summary>
    /// Entry in a cabinet's sound pool; IsActive marks sounds that also make GamePlayer switch pose
    /// when played.
    /// </summary>
    public class GameSound
    {
        public string Name;
        public bool IsActive;

        public GameSound(string name, bool isActive)
        {
            Name = name;
            IsActive = isActive;
        }
    }

    public class ArcadeCabinet : InteractableEntity
    {
        public MovingActor GamePlayer { get; set; }

        /// <summary>
        /// Setting this plays Attract when powered and Off otherwise; turning power off also resets
        /// every hi score slot of the linked game state to zero, name AAA and not the player's, so
        /// unplugging a cabinet loses its table.
        /// </summary>
        public bool HasPower 
        {
            get { return hasPower; }
            set 
            { 
                hasPower = value;

                Animation.PlaySequence(hasPower ? "Attract" : "Off");

                if (!hasPower)
                {
                    HiScoreGameState h = GameState as HiScoreGameState;

                    for (int i = 0; i < h.HiScores.Length; ++i)
                    {
                        h.HiScores[i].Score = 0;
                        h.HiScores[i].Name = "AAA";
                        h.HiScores[i].IsPlayerScore = false;
                    }
                }
            }
        }

        /// <summary>
        /// Looked up by the state name given to the constructor each time it is read, so it returns
        /// whatever state object the game holds under that name.
        /// </summary>
        public ArcadeGameState GameState
        {
            get { return PixGame.Instance.GetGameState(gameState) as ArcadeGameState; }
        }

        /// <summary>
        /// Pool that Update draws from while someone is playing; subclasses fill it in their
        /// constructors.
        /// </summary>
        protected RandomBucket<GameSound> soundBucket = new RandomBucket<GameSound>();

        bool hasPower = true;

        /// <summary>
        /// Countdown to the next cabinet sound; it is held at 1 while nobody is playing, so the
        /// first sound comes about one second after GamePlayer is set.
        /// </summary>
        float soundSeconds = 0;
        string gameState;

        public ArcadeCabinet(string gameState, string gameName)
        {
            this.gameState = gameState;
            Name = gameName;
            // For example, gameName Badger gives the prompt Play "Badger".
            ActionString = "Play \"" + Name + "\"";
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            Animation.PlaySequence("Attract");
            // A random start frame means cabinets added together do not all begin their attract
            // loop on the same frame.
            Animation.RandomizeFrame();
        }

        /// <summary>
        /// Checks run in order: no power, then no HaveTokens save key, then a GamePlayer already
        /// present; the game starts only when all of them pass. Non-player entities are ignored.
        /// </summary>
        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (!HasPower)
                {
                    AdventureGameState.Instance.Player.SayText("It isn't plugged in!");
                }
                else if (!PixSaveState.HasKey("HaveTokens"))
                {
                    AdventureGameState.Instance.Player.SayText("The games take tokens\nand I don't have any!");
                }
                else if (GamePlayer != null)
                {
                    AdventureGameState.Instance.Player.SayText("I need to wait\nmy turn.");
                }
                else
                    StartGame();
            }
        }

        public virtual void StartGame()
        {
            // Clears any speech and stops the player's movement before the arcade state is pushed
            // over the adventure state.
            AdventureGameState.Instance.Player.SayText("");
            AdventureGameState.Instance.Player.Stop();
            PixGame.Instance.PushGameState(gameState, false);
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            if (GamePlayer != null)
            {
                soundSeconds -= secondsElapsed;

                if (soundSeconds < 0)
                {
                    var sound = soundBucket.Choose();
                    // Played at half the cabinet's own volume.
                    PixGame.Instance.PlaySound(sound.Name, Volume * 0.5f);
                    // The next delay is 0.25 seconds plus a random amount.
                    soundSeconds = (0.25f + PixGameBase.Random.Next());
                    // Only IsActive sounds make the playing actor change pose, e.g. a shot in Face
                    // Invaders but not an explosion.
                    if (sound.IsActive)
                        GamePlayer.SwitchPose();
                }
            }
            else
            {
                soundSeconds = 1;
            }
        }
    }

    public class CabinetFaceInvaders : ArcadeCabinet
    {
        /// <summary>
        /// Loaded from the save in AddedToGame, so the pixel-graphics remark is made only once
        /// across sessions.
        /// </summary>
        bool saidMessage = false;

        public CabinetFaceInvaders() : base("Invaders", "Face Invaders")
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CabinetFaceInvaders"), 12 * PixGame.PixelScale, 18 * PixGame.PixelScale);
            Animation.AddSequence("Attract", new int[]{ 0, 1, 1, 0, 1, 0, 1, 0, 0, 1 }, 1.5f, true);
            Animation.AddSequence("Off", new int[] { 0 }, 0, false);

            soundBucket.Add(new GameSound("InvaderShoot", true), 3);
            soundBucket.Add(new GameSound("InvaderExplode", false));

            // The default table is written only when LoadScores returns false, so saved scores
            // take precedence.
            HiScoreGameState h = GameState as HiScoreGameState;

            if (!h.LoadScores())
            {
                h.HiScores[0].Score = 3250;
                h.HiScores[0].Name = "DJR";

                h.HiScores[1].Score = 2210;
                h.HiScores[1].Name = "SLP";

                h.HiScores[2].Score = 1020;
                h.HiScores[2].Name = "MWO";

                h.HiScores[3].Score = 600;
                h.HiScores[3].Name = "ZAP";

                h.HiScores[4].Score = 420;
                h.HiScores[4].Name = "AAA";
            }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            saidMessage = PixSaveState.HasKey("PlayerComplainedAboutGames") ? PixSaveState.GetBool("PlayerComplainedAboutGames") : false;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The first time the cabinet overlaps the player, the remark is said and the flag is
            // saved.
            if (!saidMessage && PixelCollision.CheckCollision(this, InGame.Instance.Player))
            {
                InGame.Instance.Player.SayText("All these games\nhave old, blocky\npixel graphics...");
                saidMessage = true;
                PixSaveState.SetBool("PlayerComplainedAboutGames", true);
            }
        }
    }

    public class CabinetBadger : ArcadeCabinet
    {
        public CabinetBadger() : base("Badger", "Badger")
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CabinetBadger"), 12 * PixGame.PixelScale, 19 * PixGame.PixelScale);
            Animation.AddSequence("Attract", new int[] { 0, 1 }, 2.2f, true);

            soundBucket.Add(new GameSound("BadgerPlayerMove", true), 5);
            soundBucket.Add(new GameSound("BadgerPlayerSplat", false));
            soundBucket.Add(new GameSound("BadgerPlayerSplash", false));
            soundBucket.Add(new GameSound("BadgerPlayerGoal", false));

            HiScoreGameState h = GameState as HiScoreGameState;

            if (!h.LoadScores())
            {
                h.HiScores[0].Score = 3200;
                h.HiScores[0].Name = "DJR";

                h.HiScores[1].Score = 2100;
                h.HiScores[1].Name = "MWO";

                h.HiScores[2].Score = 920;
                h.HiScores[2].Name = "POW";

                h.HiScores[3].Score = 800;
                h.HiScores[3].Name = "AAA";

                h.HiScores[4].Score = 200;
                h.HiScores[4].Name = "ZZZ";
            }
        }
    }

    public class CabinetKarate : ArcadeCabinet
    {
        public CabinetKarate() : base("Karate", "Karate BATTLE!")
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CabinetKarate"), 14 * PixGame.PixelScale, 16 * PixGame.PixelScale);
            Animation.AddSequence("Attract", new int[] { 0, 1 }, 2.3f, true);
            soundBucket.Add(new GameSound("KaratePunch", true), 2);
            soundBucket.Add(new GameSound("KarateJump", true), 2);
            soundBucket.Add(new GameSound("KarateDie", false));
            soundBucket.Add(new GameSound("KarateEnemyDie", true), 2);

            HiScoreGameState h = GameState as HiScoreGameState;

            if (!h.LoadScores())
            {
                h.HiScores[0].Score = 2250;
                h.HiScores[0].Name = "DJR";

                h.HiScores[1].Score = 1000;
                h.HiScores[1].Name = "MWO";

                h.HiScores[2].Score = 820;
                h.HiScores[2].Name = "SLP";

                h.HiScores[3].Score = 750;
                h.HiScores[3].Name = "AAA";

                h.HiScores[4].Score = 320;
                h.HiScores[4].Name = "BOB";

            }
        }
    }

    public class CabinetJaw : ArcadeCabinet
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created Jaw cabinet.
        /// </summary>
        private static CabinetJaw instance;
        public static CabinetJaw Instance
        {
            get { return instance; }
            private set { instance = value; }
        }

        /// <summary>
        /// True once the mouse has been dropped or the ReleasedCat save key exists; after that,
        /// interacting only says there is nothing left.
        /// </summary>
        bool dispersedMouse = false;
        /// <summary>
        /// Request flag set by DisperseMouse and consumed on the next Update.
        /// </summary>
        bool needDisperseMouse = false;
        public CabinetJaw() : base("TheJaw", "The Jaw")
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("CabinetJaw"), 14 * PixGame.PixelScale, 16 * PixGame.PixelScale);
            Animation.AddSequence("Attract", new int[] { 0 }, 2.3f, true);

            Instance = this;

            dispersedMouse = PixSaveState.HasKey("ReleasedCat");
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (dispersedMouse)
                    AdventureGameState.Instance.Player.SayText("There's nothing left!");
                else
                    base.Interact(entity);
            }
        }

        public override void StartGame()
        {
            // Trial mode shows an upsell instead of the game.
            if (PixGame.Instance.IsTrialMode)
            {
                AdventureGameState.Instance.ShowUpsell(AdventureGameState.Instance.Player, "Uh oh, you can't play \"The Jaw\"");
            }
            else if (!PixSaveState.HasKey("ComplainedAboutJaw"))
            {
                // Saved before speaking so the remark happens only on the first play; the player
                // stays frozen until the line finishes, and the callback then unfreezes them and
                // starts the game.
                PixSaveState.SetBool("ComplainedAboutJaw", true);
                AdventureGameState.Instance.Player.Freeze();
                AdventureGameState.Instance.Player.SayText("The only thing left\nis a wind-up mouse!", 3, ()=> 
                {
                    AdventureGameState.Instance.Player.Unfreeze();
                    base.StartGame();            
                });
            }
            else
                base.StartGame();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The spawn happens in Update rather than in DisperseMouse; the new Mouse is dropped
            // at this cabinet, and both flags flip so it happens once.
            if (needDisperseMouse)
            {
                Mouse m = new Mouse();
                m.Drop(this, false);
                dispersedMouse = true;
                needDisperseMouse = false;
            }
        }

        public void DisperseMouse()
        {
            needDisperseMouse = true;
        }
    }

    /// <summary>
    /// Outlet sprite that the player's Interact flips between PlugIn and Unplug, each playing a
    /// sound and switching the frame.
    /// </summary>
    public class WallOutlet : InteractableEntity
    {
        public bool PluggedIn
        {
            get { return pluggedIn; }
            private set { pluggedIn = value; }
        }
        bool pluggedIn;

        /// <summary>
        /// The prompt follows the current state, so the action offered is always the opposite of
        /// it.
        /// </summary>
        public override string ActionString
        {
            get
            {
                return PluggedIn ? "Unplug Power Cord" : "Plug in Power Cord";
            }
        }

        public WallOutlet()
        {
            Animation = new PixAnimation(PixGame.Instance.GetImage("WallSwitch"), 3 * PixGame.PixelScale, 6 * PixGame.PixelScale);
            Animation.AddSequence("Plugged", new int[] { 0 }, 0, false);
            Animation.AddSequence("Unplugged", new int[] { 1 }, 0, false);
            // Outlets start plugged in.
            PluggedIn = true;
        }

        public override void Interact(RoomObject entity)
        {
            if (entity is AdventurePlayer)
            {
                if (PluggedIn)
                {
                    Unplug();
                }
                else
                {
                    PlugIn();
                }
            }
        }

        public virtual void Unplug()
        {
            PixGame.Instance.PlaySound("DefaultItem", Volume);
            Animation.PlaySequence("Unplugged");
            PluggedIn = false;
        }

        public virtual void PlugIn()
        {
            PixGame.Instance.PlaySound("DefaultItem", Volume);
            Animation.PlaySequence("Plugged");
            PluggedIn = true;
        }
    }

    public class CabinetOutlet : WallOutlet
    {
        /// <summary>
        /// Must be assigned before the player interacts, since both overrides dereference it.
        /// </summary>
        public ArcadeCabinet Cabinet
        {
            get { return cabinet; }
            set { cabinet = value; }
        }
        ArcadeCabinet cabinet;

        public override void Unplug()
        {
            // Unplugging is allowed only when the ActThree save key exists and BeatDeiter does
            // not; in any other story state the arcade kid objects and nothing changes.
            if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatDeiter"))
            {
                ArcadeKid.Instance.SayText("Don't touch that!\nYou'll wipe my score!");
            }
            else
            {
                base.Unplug();
                Cabinet.HasPower = false;
            }
        }

        public override void PlugIn()
        {
            // Plugging back in restores the cabinet's Attract animation through HasPower; the
            // wiped scores are not restored.
            base.PlugIn();
            Cabinet.HasPower = true;
        }
    }
}
