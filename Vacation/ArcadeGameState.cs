/*
 * Hosts a pixel-scaled arcade minigame as a popup over the adventure room, with hooks that
 * subclasses override. The constructor sizes a centered screen rectangle and builds a dock tree:
 * outline, hidden game dock, hidden touch-button dock and a button stack. Start pushes the state's
 * own clipped scene, lowers the arcade room music, and calls Initialize, which by default calls
 * StartGame. While InGame is true, Update drives UpdateGame and DrawImages drives DrawGame.
 * StopGame only sets a flag, so the state is popped at the next Update, and Stop then undoes what
 * Start changed.
 */
using System;
using System.Linq;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{
    public class ArcadeGameState : PopupGameState
    {
        /// <summary>
        /// Runs once before first use, so the scale, particle system, input aliases and font are
        /// shared by every arcade game.
        /// </summary>
        static ArcadeGameState()
        {
            ArcadePixelScale = 2;
            // ArcadePixelScale has to be assigned before this line because the particle system is
            // built with it.
            ArcadeParticleSystem = new PixelParticleSystem(ArcadePixelScale, 256);

            PixGameBase.InputManager.AddMappingAlias("ArcadeButton1", "Interact");
            PixGameBase.InputManager.AddMappingAlias("ArcadeButton2", "Item");
            PixGameBase.InputManager.AddMappingAlias("ArcadeQuit", "MenuBack");

            PixGame.Instance.AddFont("Bitfont");
        }

        public static PixelParticleSystem ArcadeParticleSystem { get; private set; }
        public static int ArcadePixelScale { get; private set; }
        public static bool ShowTouchControls { get; set; }

        protected Dock mainDock;
        protected Dock arcadeDock;
        protected Dock uiDock;
        protected Dock arcadeButtonDock;
        /// <summary>
        /// Width and height are in arcade pixels, while ArcadeScreenRectangle is in screen pixels.
        /// </summary>
        public int ArcadeScreenWidth { get; private set; }
        public int ArcadeScreenHeight { get; private set; }
        public Rectangle ArcadeScreenRectangle { get; private set; }
        public bool InGame { get; set; }

        protected PixPixelScene scene;

        protected DialogButton leaderboardButton;

        public PixPixelScene Scene
        {
            get
            {
                return scene;
            }
        }

        protected String shortname;
        protected String name;

        public ArcadeGameState(String shortName, String name, int width, int height) : this(shortName, name, width, height, "ArcadeOutline") { }

        /// <summary>
        /// Set by StopGame and consumed at the top of Update, so the state is never popped partway
        /// through its own frame.
        /// </summary>
        bool stopGameNextFrame = false;

        /// <summary>
        /// When false, the quit input is ignored during play and no confirmation popup is offered.
        /// </summary>
        protected bool canAbort = true;

        public ArcadeGameState(String shortName, String name, int width, int height, String outlineImage) : base(PixGame.Instance.GetImage("PopupOutlineNinePatch"))
        {
            this.shortname = shortName;
            this.name = name;
            UpdateWhenPaused = false;
            DrawScene = true;

            scene = new PixPixelScene();

            ArcadeScreenWidth = width;
            ArcadeScreenHeight = height;

            // For example, on a 1280x720 screen a 320x180 game at scale 2 becomes 640x360 at X =
            // (1280 - 640) / 2 = 320 and Y = (720 - 360) / 2 = 180.
            ArcadeScreenRectangle = new Rectangle()
            {
                X = (PixGame.Instance.ScreenWidth - ArcadeScreenWidth * ArcadePixelScale) / 2,
                Y = (PixGame.Instance.ScreenHeight - ArcadeScreenHeight * ArcadePixelScale) / 2,
                Width = ArcadeScreenWidth * ArcadePixelScale,
                Height = ArcadeScreenHeight * ArcadePixelScale
            };

            mainDock = new Dock();
            Element = mainDock;

            // Adds 7 arcade pixels of frame on each side, so at scale 2 the outline is 28 screen
            // pixels wider and taller than the game area.
            NinePatch border = new NinePatch(PixGame.Instance.GetImage(outlineImage))
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Width = ArcadeScreenWidth * ArcadePixelScale + 7 * ArcadePixelScale * 2,
                Height = ArcadeScreenHeight * ArcadePixelScale + 7 * ArcadePixelScale * 2
            };

            mainDock.Children.Add(border);

            // Inset by 2 arcade pixels per side (8 screen pixels in total at scale 2) and kept
            // hidden until StartGame.
            arcadeDock = new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Center,
                Width = ArcadeScreenRectangle.Width - ArcadePixelScale * 4,
                Height = ArcadeScreenRectangle.Height - ArcadePixelScale * 4,
                Visible = false
            };

            mainDock.Children.Add(arcadeDock);
  
            // Shown by StartGame only when ShowTouchControls is set; padding is the larger of the
            // title-safe offset and two game pixels.
            arcadeButtonDock = new Dock()
            {
                Visible = false,
                HorizontalAlignment = EHorizontalAlignment.Right,
                HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2),
                VerticalAlignment = EVerticalAlignment.Bottom,
                VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2)
            };

            mainDock.Children.Add(arcadeButtonDock);

            uiDock = new Dock()
            {
                HorizontalAlignment = EHorizontalAlignment.Right,
                HorizontalPadding = Math.Max(PixGame.Instance.TitleSafeArea.X, PixGame.PixelScale * 2),
                VerticalAlignment = EVerticalAlignment.Bottom,
                VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, PixGame.PixelScale * 2)
            };

            mainDock.Children.Add(uiDock);

            VerticalStack buttonStack = new VerticalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Left,
                VerticalAlignment = EVerticalAlignment.Top
            };
            uiDock.Children.Add(buttonStack);

            DialogButton insertTokenButton = new DialogButton("ArcadeButton1", "Insert Token");
            buttonStack.Children.Add(insertTokenButton);
           
            DialogButton quitButton = new DialogButton("ArcadeQuit" , "Back");
            buttonStack.Children.Add(quitButton);

            // Kept in a field and hidden, so a derived game can make it visible.
            leaderboardButton = new DialogButton("ArcadeButton2", "Leaderboards") { Visible = false };
            buttonStack.Children.Add(leaderboardButton);
        }

        public override void Start()
        {
            base.Start();

            PixGame.Instance.BackgroundColor = new PixColor(0x3e, 0x38, 0x2b);

            // Cleared so that a stop requested in an earlier run does not pop the state as soon as
            // it restarts.
            stopGameNextFrame = false;

            (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeMusic.SetVolume(0.3f);

            // Passes zero elapsed seconds, so the room is updated without moving its time forward.
            AdventureGameState.Instance.CurrentRoom.Update(0);

            // Stays false until StartGame, so an overridden Initialize can delay play.
            InGame = false;

            PixGame.Instance.PushScene(scene);

            // Rectangle is a struct, so r is a local copy and ArcadeScreenRectangle itself is left
            // unchanged.
            Rectangle r = ArcadeScreenRectangle;
            // Grows 5 arcade pixels per side, so a 640-wide rectangle at scale 2 becomes 660 wide
            // with X moved left by 10.
            r.Inflate(ArcadePixelScale * 5, ArcadePixelScale * 5);

            // If the grown clip is larger than the screen, it is reset to the full screen along
            // that axis.
            if (r.Width > PixGame.Instance.ScreenWidth)
            {
                r.Width = PixGame.Instance.ScreenWidth;
                r.X = 0;
            }

            if (r.Height > PixGame.Instance.ScreenHeight)
            {
                r.Height = PixGame.Instance.ScreenHeight;
                r.Y = 0;
            }

            Scene.ScissorRectangle = r;
            Scene.ScissorEnabled = true;

            // Called last so the scene, scissor and InGame reset are in place before the game
            // begins.
            Initialize();
        }

        public virtual void Initialize()
        {
            StartGame();
        }

        public override void Stop()
        {
            base.Stop();

            // Restores the color that Start replaced, taken from the room that is current now.
            PixGame.Instance.BackgroundColor = AdventureGameState.Instance.CurrentRoom.BackgroundColor;

            (AdventureGameState.Instance.GetRoom("Arcade") as Arcade).ArcadeMusic.SetVolume(1);

            // Pairs with the PushScene in Start.
            PixGame.Instance.PopScene();
        }

        public virtual void StartGame()
        {
            // Drops pending presses so a button pressed before play began is not read by the first
            // game update.
            PixGameBase.InputManager.ClearPressed();

            ArcadeParticleSystem.Clear();

            arcadeDock.Visible = true;
            arcadeButtonDock.Visible = ShowTouchControls;
            InGame = true;

            // The dock visibility changed, so the layout is flagged for recalculation.
            PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
        }

        /// <summary>
        /// Overrides that skip the base call leave the shared particles frozen.
        /// </summary>
        public virtual void UpdateGame(float secondsElapsed)
        {
            ArcadeParticleSystem.Update(secondsElapsed);
        }

        public virtual void StopGame()
        {
            stopGameNextFrame = true; 
        }

        public override void Update(float secondsElapsed)
        {
            // The pop happens before base.Update, so nothing in the game runs during this final
            // frame.
            if (stopGameNextFrame)
            {
                stopGameNextFrame = false;
                PixGame.Instance.PopGameState();
            }
            else
            {
                base.Update(secondsElapsed);

                if (InGame)
                {
                    UpdateGame(secondsElapsed);

                    if (canAbort)
                    {
                        // Pauses play and asks for confirmation; "No" resumes and closes the
                        // popup, while "Yes" runs ConfirmQuit.
                        if (PixGameBase.InputManager.WasClicked("ArcadeQuit"))
                        {
                            PixGame.Instance.PauseGame();

                            ShowPopup("Are you sure you want to quit playing?",
                                new DialogInput()
                                {
                                    Text = "No",
                                    ButtonName = "ContinueOrBack",
                                    Action = PixGame.Instance.ResumeGame,
                                    CloseOnInput = true
                                },
                                new DialogInput()
                                {
                                    Text = "Yes, Quit",
                                    ButtonName = "PurchaseGame",
                                    Action = ConfirmQuit
                                }
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resumes from the pause set by the quit popup and clears presses, then requests the
        /// deferred stop, so the state is popped on the following Update.
        /// </summary>
        private void ConfirmQuit()
        {
            PixGame.Instance.ResumeGame();
            PixGameBase.InputManager.ClearPressed();
            StopGame();
        }

        public override void DrawImages()
        {
            base.DrawImages();

            // The game is drawn after the base images and only while a game is running.
            if (InGame)
            {
                DrawGame();
            }
        }

        /// <summary>
        /// By default this draws only the shared particle system; games override it to draw their
        /// own content.
        /// </summary>
        public virtual void DrawGame()
        {
            ArcadeParticleSystem.Draw();
        }
    }
}
