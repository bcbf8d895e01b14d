// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
    /// <summary>Statics shared by every game: the random source, input manager and touch flags.</summary>
    public partial class PixGameBase
    {
        private static PixRandom random = new PixRandom();

        public static PixRandom Random { get { return random; } }

        /// <summary>The input manager (created by the PE-UI part in LoadEngineContent or the constructor).</summary>
        public static PixInputManager InputManager { get; set; }

        public static bool IsTouchOnly { get; protected set; }
        public static bool SupportsTouch { get; protected set; }
    }

    /// <summary>
    /// The running game: state table and stack, scene stack, images, drawing. One frame is
    /// Update(seconds) then DrawImages(), driven by PSMHost.
    /// </summary>
    public partial class PixGame : PixGameBase
    {
        private static PixGame instance;

        public static PixGame Instance { get { return instance; } }

        /// <summary>The art pixel scale (sizes are written N * PixelScale).</summary>
        public static int PixelScale { get; set; }

        public PixGame(int screenWidth, int screenHeight, bool supportsTouch, bool isTouchOnly)
        {
            instance = this;
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            SupportsTouch = supportsTouch;
            IsTouchOnly = isTouchOnly;
            if (PixelScale == 0) PixelScale = 1;
            BackgroundColor = PixColor.Black;
        }

        public GraphicsDevice GraphicsDevice { get; internal set; }
        public SpriteBatch SpriteBatch { get; internal set; }

        public int ScreenWidth { get; private set; }
        public int ScreenHeight { get; private set; }

        /// <summary>The colour the screen is cleared to before each frame.</summary>
        public PixColor BackgroundColor { get; set; }

        /// <summary>Seconds of game time since the start (the sum of Update's secondsElapsed).</summary>
        public float TotalSecondsElapsed { get; private set; }

        public bool Paused { get; private set; }

        /// <summary>Freezes the states whose UpdateWhenPaused is false (the top state still gets input).</summary>
        public void PauseGame()
        {
            Paused = true;
        }

        public void ResumeGame()
        {
            Paused = false;
        }

        /// <summary>Loads the engine's own images (readable), then the engine services (fonts, input...).</summary>
        public virtual void LoadContent()
        {
            string enginePath = "Textures/Engine";
            if (File.Exists(PixUtil.ContentPath(enginePath + "/ImageManifest.xml")))
            {
                bool readable = RequireReadableImages;
                string path = DefaultImagePath;
                RequireReadableImages = true;
                DefaultImagePath = enginePath;
                LoadImageManifest(DeserializeXml(enginePath + "/ImageManifest.xml", typeof(ImageManifest)) as ImageManifest);
                RequireReadableImages = readable;
                DefaultImagePath = path;
            }
            LoadEngineContent();
        }

        /// <summary>Engine services' content (implemented in PixGame.Services.cs).</summary>
        partial void LoadEngineContent();

        /// <summary>Focus lost (progress is saved by the game's override).</summary>
        public virtual void LostControl()
        {
        }

        public virtual void UserSignedOut()
        {
        }

        /// <summary>The window is closing (progress is saved by the game's override).</summary>
        public virtual void Exiting()
        {
        }

        /// <summary>One tick: input, then the state stack (top state's HandleInput, running states' Update),
        /// then scenes owned by no state.</summary>
        public virtual void Update(float secondsElapsed)
        {
            if (InputManager != null) InputManager.Update(secondsElapsed);
            TotalSecondsElapsed += secondsElapsed;
            UpdateGameStates(secondsElapsed);
            UpdateUnownedScenes(secondsElapsed);
        }

        /// <summary>Lays out the user interface (when asked for), then draws the scene stack bottom to top
        /// and each state's DrawImages bottom to top. The drawing is collected and put on screen by
        /// PresentDraws (PSMHost calls it after DrawImages).</summary>
        public virtual void DrawImages()
        {
            UserInterface.Update();
            foreach (PixScene s in Scenes) s.Draw();
            foreach (StateEntry e in stateStack.ToArray()) e.State.DrawImages();
        }

        // ---- drawing ----
        // Everything drawn in a frame is collected into layers: one per scene (created when the scene draws
        // first, so layers follow the scene stack; later draws into that scene, e.g. particles, land in
        // the same layer and are depth-sorted with it) and one per BeginDraw..EndDraw. PresentDraws clears
        // the screen and draws the layers in order, each sorted by depth (larger depth first, equal depths
        // in the order drawn), clipped by its scissor.

        private struct DrawItem
        {
            public Texture2D Texture;
            public Rectangle Source;
            public Vector2 Position;
            public Vector2 Scale;
            public Color Color;
            public float Depth;
            public int Order;
        }

        private class DrawLayer
        {
            public PixScene Scene;
            public Rectangle? Scissor;
            public readonly List<DrawItem> Items = new List<DrawItem>();
        }

        private readonly List<DrawLayer> layers = new List<DrawLayer>();
        private readonly Dictionary<PixScene, DrawLayer> sceneLayers = new Dictionary<PixScene, DrawLayer>();
        private DrawLayer screenLayer;
        private int drawOrder;
        private RasterizerState scissorRasterizer;

        /// <summary>Starts a screen-space layer clipped to scissor (screen pixels) when given.</summary>
        public void BeginDraw(Rectangle? scissor = null)
        {
            screenLayer = new DrawLayer { Scissor = scissor };
            layers.Add(screenLayer);
        }

        public void EndDraw()
        {
            screenLayer = null;
        }

        /// <summary>
        /// Draws src (image pixels) of an image at screen (x, y), scaled. A src larger than the image stretches
        /// the image over src's size (the 1x1 white pixel becomes a filled rectangle). Depth 0 is in front,
        /// 1 at the back. Outside BeginDraw/EndDraw it goes to a screen layer of its own.
        /// </summary>
        public void DrawImageScreen(PixImage image, float x, float y, Rectangle src, PixColor color, float scaleX, float scaleY, float depth)
        {
            if (screenLayer == null) BeginDraw(null);
            AddItem(screenLayer, image, x, y, src, color, scaleX, scaleY, depth);
        }

        internal void BeginSceneDraw(PixScene scene)
        {
            SceneLayer(scene);
        }

        internal void AddSceneDraw(PixScene scene, PixImage image, float x, float y, Rectangle src, PixColor color, float scaleX, float scaleY, float depth)
        {
            AddItem(SceneLayer(scene), image, x, y, src, color, scaleX, scaleY, depth);
        }

        private DrawLayer SceneLayer(PixScene scene)
        {
            DrawLayer layer;
            if (!sceneLayers.TryGetValue(scene, out layer))
            {
                layer = new DrawLayer { Scene = scene };
                sceneLayers[scene] = layer;
                layers.Add(layer);
            }
            return layer;
        }

        private void AddItem(DrawLayer layer, PixImage image, float x, float y, Rectangle src, PixColor color, float scaleX, float scaleY, float depth)
        {
            if (image == null || image.Texture == null || src.Width == 0 || src.Height == 0) return;
            // The part of the image the source covers; a source beyond the image stretches what is there.
            Rectangle bounds = new Rectangle(image.XOffset, image.YOffset, image.Width, image.Height);
            Rectangle wanted = new Rectangle(src.X + image.XOffset, src.Y + image.YOffset, Math.Abs(src.Width), Math.Abs(src.Height));
            Rectangle tex = Rectangle.Intersect(wanted, bounds);
            if (tex.Width <= 0 || tex.Height <= 0) tex = bounds;
            float destW = Math.Abs(src.Width) * scaleX, destH = Math.Abs(src.Height) * scaleY;
            if (destW <= 0 || destH <= 0) return;
            layer.Items.Add(new DrawItem
            {
                Texture = image.Texture,
                Source = tex,
                Position = new Vector2(x, y),
                Scale = new Vector2(destW / tex.Width, destH / tex.Height),
                Color = color.ToColor(),
                Depth = depth,
                Order = drawOrder++,
            });
        }

        /// <summary>Clears the screen to BackgroundColor and draws the frame's layers; then starts a new frame.</summary>
        public void PresentDraws()
        {
            GraphicsDevice.Clear(BackgroundColor.ToColor());
            foreach (DrawLayer layer in layers)
            {
                if (layer.Items.Count == 0) continue;
                Rectangle? scissor = layer.Scissor;
                if (layer.Scene != null && layer.Scene.ScissorEnabled) scissor = layer.Scene.ScissorRectangle;

                layer.Items.Sort((a, b) =>
                {
                    int c = b.Depth.CompareTo(a.Depth);
                    return c != 0 ? c : a.Order.CompareTo(b.Order);
                });

                RasterizerState raster = RasterizerState.CullNone;
                if (scissor.HasValue)
                {
                    Rectangle r = Rectangle.Intersect(scissor.Value, new Rectangle(0, 0, GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight));
                    if (r.Width <= 0 || r.Height <= 0) continue;
                    if (scissorRasterizer == null) scissorRasterizer = new RasterizerState { CullMode = CullMode.None, ScissorTestEnable = true };
                    raster = scissorRasterizer;
                    GraphicsDevice.ScissorRectangle = r;
                }
                SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.PointClamp, DepthStencilState.None, raster);
                foreach (DrawItem item in layer.Items)
                    SpriteBatch.Draw(item.Texture, item.Position, item.Source, item.Color, 0f, Vector2.Zero, item.Scale, SpriteEffects.None, 0f);
                SpriteBatch.End();
            }
            layers.Clear();
            sceneLayers.Clear();
            screenLayer = null;
            drawOrder = 0;
        }
    }

    /// <summary>The same game under the name the arcade code uses (PixelGame.Instance, PixelGame.Random).</summary>
    public class PixelGame : PixGame
    {
        public PixelGame(int screenWidth, int screenHeight, bool supportsTouch, bool isTouchOnly)
            : base(screenWidth, screenHeight, supportsTouch, isTouchOnly)
        {
        }
    }
}
