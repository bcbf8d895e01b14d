// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>
    /// Hosts a PixGame in a MonoGame DesktopGL window. AppMain's loop is the only loop: each Update() runs
    /// exactly one MonoGame frame (RunOneFrame), which updates the game once and draws and presents it.
    /// </summary>
    public class PSMHost
    {
        /// <summary>The handheld's screen, which the desktop window reproduces.</summary>
        public const int DeviceWidth = 960;
        public const int DeviceHeight = 544;
        /// <summary>The longest step one frame simulates.</summary>
        public const float MaxStepSeconds = 0.1f;

        private HostGame host;
        private PixGame game;
        private readonly Stopwatch clock = new Stopwatch();
        private float pendingStep;
        private bool starting;

        public PSMHost()
        {
        }

        /// <summary>The hosted game (after StartGame).</summary>
        public PixGame Game { get { return game; } }

        /// <summary>Fills the game size for an internal width from the screen's aspect (960 gives 960x544).</summary>
        public void SetScreenScale(int internalWidth, ref int gameWidth, ref int gameHeight)
        {
            gameWidth = internalWidth;
            gameHeight = (int)Math.Round(internalWidth * (double)DeviceHeight / DeviceWidth);
        }

        /// <summary>Creates the window and graphics device, runs the game's LoadContent and shows the window.</summary>
        public void StartGame(PixGameBase game)
        {
            PixGame pixGame = game as PixGame;
            if (pixGame == null) throw new ArgumentException("PSMHost: the game must be a PixGame", "game");
            if (host != null) throw new InvalidOperationException("PSMHost: StartGame was already called");
            this.game = pixGame;

            host = new HostGame(this, pixGame.ScreenWidth, pixGame.ScreenHeight);
            starting = true;
            try
            {
                // The first frame initializes the device and calls HostGame.LoadContent.
                host.RunOneFrame();
            }
            finally
            {
                starting = false;
            }

            try
            {
                Sce.PlayStation.Core.Sdl.SDL_ShowWindow(host.Window.Handle);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }

            Sce.PlayStation.Core.Environment.SystemEvents.FocusLost += OnFocusLost;
            Sce.PlayStation.Core.Environment.SystemEvents.ExitRequested += OnExitRequested;
            clock.Restart();
        }

        /// <summary>One frame: the game's update (input, states) with the seconds elapsed since the last
        /// frame (at most MaxStepSeconds), then its drawing, presented.</summary>
        public void Update()
        {
            float seconds = (float)clock.Elapsed.TotalSeconds;
            if (seconds > MaxStepSeconds) seconds = MaxStepSeconds;
            clock.Restart();
            Update(seconds);
        }

        /// <summary>One frame simulating exactly the given seconds.</summary>
        public void Update(float seconds)
        {
            if (host == null) throw new InvalidOperationException("PSMHost: StartGame must be called before Update");
            pendingStep = seconds < 0 ? 0 : seconds;
            host.RunOneFrame();
        }

        /// <summary>Closes the window and releases the device, so that another PSMHost can start a game
        /// in the same process (tests restart the game this way). AppMain never calls it.</summary>
        public void Shutdown()
        {
            if (host == null) return;
            Sce.PlayStation.Core.Environment.SystemEvents.FocusLost -= OnFocusLost;
            Sce.PlayStation.Core.Environment.SystemEvents.ExitRequested -= OnExitRequested;
            host.Dispose();
            host = null;
        }

        private void OnFocusLost()
        {
            if (game != null) game.LostControl();
        }

        private void OnExitRequested()
        {
            if (game != null) game.Exiting();
            System.Environment.Exit(0);
        }

        private void DeviceReady(GraphicsDevice device)
        {
            game.GraphicsDevice = device;
            game.SpriteBatch = new SpriteBatch(device);
            game.LoadContent();
        }

        private void FrameUpdate()
        {
            if (starting) return;
            game.Update(pendingStep);
        }

        private void FrameDraw()
        {
            if (starting)
            {
                game.GraphicsDevice.Clear(Color.Black);
                return;
            }
            game.DrawImages();
            game.PresentDraws();
        }

        /// <summary>The MonoGame game behind the host: a 960x544 window, variable time step, no vsync.</summary>
        private class HostGame : Microsoft.Xna.Framework.Game
        {
            private readonly PSMHost owner;
            private readonly GraphicsDeviceManager graphics;

            public HostGame(PSMHost owner, int width, int height)
            {
                this.owner = owner;
                graphics = new GraphicsDeviceManager(this);
                graphics.PreferredBackBufferWidth = width;
                graphics.PreferredBackBufferHeight = height;
                graphics.SynchronizeWithVerticalRetrace = false;
                graphics.IsFullScreen = false;
                IsFixedTimeStep = false;
                IsMouseVisible = true;
                InactiveSleepTime = TimeSpan.Zero;
                Window.Title = "Vacation";
            }

            protected override void LoadContent()
            {
                base.LoadContent();
                owner.DeviceReady(GraphicsDevice);
            }

            protected override void Update(GameTime gameTime)
            {
                owner.FrameUpdate();
            }

            protected override void Draw(GameTime gameTime)
            {
                owner.FrameDraw();
            }
        }
    }
}
