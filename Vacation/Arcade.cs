using System.Collections.Generic;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Deiter's Funhaus. The three hi-score cabinets are listed in ArcadeCabinets; The Jaw stands
    /// in the room but is left out of the list, since its state has no hi-score table. Deiter Jr.
    /// plays here except in act three before he has been beaten.
    /// </summary>
    public class Arcade : IndoorRoom
    {
        /// <summary>
        /// The looped "Arcade" music. The arcade game states turn it down while a game is shown and
        /// back up to full when they stop; outside the arcade it is kept silent.
        /// </summary>
        public PixSoundInstance ArcadeMusic { get; private set; }

        /// <summary>
        /// Every cabinet here whose game state is a HiScoreGameState. Filled in the constructor,
        /// since other rooms built later read it while they are added to the game.
        /// </summary>
        public List<ArcadeCabinet> ArcadeCabinets { get; private set; }

        public Arcade(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "Arcade")
        {
            ArcadeCabinets = new List<ArcadeCabinet>();

            // Started silent; the music source below raises it when the player is in this room.
            ArcadeMusic = PixGame.Instance.StartSound("Arcade", true, 0.0f);

            ArcadeOwner owner = new ArcadeOwner();
            owner.X = StartX + PixGame.PixelScale * 18;
            AddObject(owner, FloorBack);

            CabinetFaceInvaders faceInvaders = new CabinetFaceInvaders();
            faceInvaders.X = StartX + PixGame.PixelScale * 38;
            AddObject(faceInvaders, FloorBack);
            ArcadeCabinets.Add(faceInvaders);

            // Only the Face Invaders cabinet has an "Off" sequence, so it is the one with the
            // reachable outlet, just right of it.
            CabinetOutlet outlet = new CabinetOutlet();
            outlet.Cabinet = faceInvaders;
            outlet.X = faceInvaders.BoundingBox.Right + PixGame.PixelScale;
            outlet.Depth = 0.7f;
            AddObject(outlet, FloorBack);

            CabinetBadger badger = new CabinetBadger();
            badger.X = StartX + PixGame.PixelScale * 56;
            AddObject(badger, FloorBack);
            ArcadeCabinets.Add(badger);

            CabinetKarate karate = new CabinetKarate();
            karate.X = StartX + PixGame.PixelScale * 74;
            AddObject(karate, FloorBack);
            ArcadeCabinets.Add(karate);

            CabinetJaw jaw = new CabinetJaw();
            jaw.X = StartX + PixGame.PixelScale * 100;
            AddObject(jaw, FloorBack);

            // In act three, until he is beaten, Deiter Jr. sits on the MainStreet2 bench as the ice
            // cream kid instead. IceCreamKid puts him back here at the same spot.
            if (!PixSaveState.HasKey("ActThree") || PixSaveState.HasKey("BeatDeiter"))
            {
                ArcadeKid kid = new ArcadeKid();
                kid.X = StartX + PixGame.PixelScale * 50;
                AddObject(kid, FloorMid);
            }

            ArcadeMusicSource music = new ArcadeMusicSource(this);
            music.X = StartX;
            AddObject(music, FloorMid);
        }
    }

    /// <summary>
    /// Keeps the arcade music silent while the player is in any other room, and turns it up to
    /// full on coming in. While the player is in the arcade the volume is left to the arcade game
    /// states. Stops the music when the scene is torn down, so a restart does not leave it playing.
    /// </summary>
    public class ArcadeMusicSource : RoomObject
    {
        Arcade arcade;
        bool playerInArcade = false;

        public ArcadeMusicSource(Arcade arcade)
        {
            this.arcade = arcade;
            Visible = false;
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            if (arcade.ArcadeMusic != null)
            {
                arcade.ArcadeMusic.Stop();
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            bool inArcade = AdventureGameState.Instance.CurrentRoom == arcade;
            if (inArcade && !playerInArcade)
            {
                arcade.ArcadeMusic.SetVolume(1);
            }
            else if (!inArcade)
            {
                arcade.ArcadeMusic.SetVolume(0);
            }
            playerInArcade = inArcade;
        }
    }
}
