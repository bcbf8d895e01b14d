/*
 * Sets up and runs the game on top of AdventureGame. The constructor fixes the pixel scale and UI
 * settings, then LoadContent registers fonts, three image manifests, sounds, input and game states
 * before starting at NostaticLogo. Update toggles pause on the Pause input, and the save state is
 * written when control is lost or the game exits. Fonts are cached by computed pixel size, so
 * names of equal size share one font object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class VacationGame : AdventureGame
    {
        public static bool UseTouchControls { get; private set; }
        /// <summary>
        /// Fonts already built, keyed by integer pixel size, so AddScaledFont reuses one PixFont
        /// for every name that floors to the same size.
        /// </summary>
        private Dictionary<int, PixFont> loadedFonts = new Dictionary<int,PixFont>();

        public VacationGame(int screenWidth, int screenHeight, bool supportsTouch, bool isTouchOnly)
            : base(screenWidth, screenHeight, supportsTouch, isTouchOnly)
        {
            // Set in the constructor, before LoadContent, because AddScaledFont and the logo state
            // read PixelScale; the value 7 matches the Textures\\Scale7 folder loaded later.
            PixGame.PixelScale = 7;
            AboutDialog.GameNameAndVersion = "Vacation Vexation v1.3";
            ScalableTouchButton.UnpressedAlpha = 0.5f;
            BloomEnabled = false;
        }

        public override void LoadContent()
        {
            // Load content
            base.LoadContent();

            // The readable-images flag is set for the fonts, cleared for the Scale7 manifest, then
            // set again for the Invariant and Arcade manifests.
            RequireReadableImages = true;
            // The font for the game
            int mainFontSize = AddScaledFont("MainFont", 0.5f);
            // Must follow AddScaledFont, which registers the MainFont name that GetFont looks up.
            DefaultFont = GetFont("MainFont");
            // Small font used for score characthers
            int scoreFontSize = AddScaledFont("ScoreFont", 0.4f);

            // Load the image manifest for the game specific content at primary scale
            RequireReadableImages = false;
            // DefaultImagePath is set before each LoadImageManifest call because the manifest path
            // is built from it, so each manifest is read from its own folder.
            DefaultImagePath = "Textures\\Scale7";
            LoadImageManifest(DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest);

            // Load the image manifest for the game specific content that is agnostic to scale
            RequireReadableImages = true;
            DefaultImagePath = "Textures\\Invariant";
            LoadImageManifest(DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest);

            // Arcade content
            DefaultImagePath = "Textures\\Arcade\\Scale2";
            LoadImageManifest(DeserializeXml(Path.Combine(DefaultImagePath, "ImageManifest.xml"), typeof(ImageManifest)) as ImageManifest);

            // Add game sounds
            AddSound("GlassBreak");
            AddSound("MenuSelect");
            AddSound("MenuMove");
            AddSound("MenuBack");
            AddSound("DefaultItem");
            AddSound("Step");
            AddSound("Bounce");
            AddSound("BeachWaves");
            AddSound("Seagull1");
            AddSound("Seagull2");
            AddSound("BeachBall");
            AddSound("Splash");
            AddSound("Ladder");
            AddSound("OpenDoor");
            AddSound("LockedDoor");
            AddSound("OpenWindow");
            AddSound("Arcade");
            AddSound("Row");
            AddSound("DoorKnock");
            AddSound("Meow1");
            AddSound("Meow2");
            AddSound("Mouse");
            AddSound("Lotion");
            AddSound("Splat");
            AddSound("GumPop");
            AddSound("GumBlow");
            AddSound("Parrot");
            AddSound("Bomba");
            AddSound("Static");
            AddSound("CarDrive");
            AddSound("MotorServo");
            AddSound("SodaFountain");
            AddSound("BoxFan");
            AddSound("SlideObject");
            AddSound("Crunch");
            AddSound("IceCream");
            AddSound("CoinInsert");
            AddSound("DoorUnlock");
            AddSound("PhoneDial");

            // Configure input
            ConfigureInput();

            // Add game states
            AddGameState("NostaticLogo", new NostaticLogoState("IntroScene", PixGame.PixelScale));
            AddGameState("IntroScene", new IntroScene());
            AddGameState("InGame", new InGame());

            // Stays empty when there is no leaderboard interface, so the pause menu then gets no
            // leaderboard entry and no LeaderboardSelect state is added.
            var leaderboards = new List<GameMenuItem>();
            if (AppStore.LeaderboardInterface != null)
            {
                AddGameState("LeaderboardSelect", new LeaderboardMenu());
                leaderboards.Add(new GameMenuItem
                {
                    Name = AppStore.LeaderboardInterface.BoardNamePlural,
                    SelectAction = () => { PushGameState("LeaderboardSelect", false); },
                });
            }

            PauseMenuState pauseMenu = new PauseMenuState(leaderboards, true);
            pauseMenu.HowToPlayIntroText = "You just want to read a book on the beach.";
            AddGameState("PauseMenu", pauseMenu);

            // Add arcade states
            ArcadeGameState.ShowTouchControls = PixGame.IsTouchOnly;
            // The three arcade games are shared Instance objects, while TheJaw gets a new JawGame.
            AddGameState("Invaders", InvaderGame.Instance);
            AddGameState("Badger", BadgerGame.Instance);
            AddGameState("Karate", KarateGame.Instance);
            AddGameState("TheJaw", new JawGame());

            // Set game state
            SetGameState("NostaticLogo");
        }

        public override void LostControl()
        {
            base.LostControl();
            // Writes the save state each time control is lost, as Exiting does on shutdown.
            PixSaveState.Save();
        }

        public override void UserSignedOut()
        {
            base.UserSignedOut();
            // Clears every pushed state before switching, so after sign-out the game restarts at
            // IntroScene rather than the logo.
            PixGame.Instance.PopAllGameStates();
            PixGame.Instance.SetGameState("IntroScene");
        }

        public override void Exiting()
        {
            base.Exiting();
            PixSaveState.Save();
        }

        private int AddScaledFont(string name, float sizeMultiplier)
        {
            // The size is the floored product of scale and multiplier: with scale 7, MainFont at
            // 0.5 gives floor(3.5) = 3 and ScoreFont at 0.4 gives floor(2.8) = 2, so the two load
            // different font files.
            int fontSize = (int)Math.Floor(PixGame.PixelScale * sizeMultiplier);

            PixFont font;
            // A cached size registers the new name against the existing font, with no reload and
            // no second spacing adjustment.
            if (loadedFonts.ContainsKey(fontSize))
            {
                AddFont(name, loadedFonts[fontSize]);
                return fontSize;
            }
            else
            {
                font = AddFont(name, "Fonts\\04b25-" + fontSize);
                // Character spacing becomes the negative of the size, for example -3 for the
                // size-3 font.
                font.Spacing = -fontSize;
                // Multiplying by -0.1 flips the sign and scales the value to a tenth, so a line
                // spacing of 20 becomes -2.
                font.LineSpacing *= -0.1f;
                loadedFonts[fontSize] = font;
                return fontSize;
            }
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // Pause?
            if (InputManager.WasClicked("Pause"))
            {
                // Each Pause press resumes the game if it is paused and pauses it otherwise; the
                // check runs after base.Update every frame.
                if (Paused)
                {
                    ResumeGame();
                }
                else
                {
                    PauseGame();
                }
            }
        }

        public override void DrawImages()
        {
            base.DrawImages();
        }
    }
}
