// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>Anything that can be added to a scene. The scene calls AddedToGame on add, Update every tick
    /// (while the state that owns the scene runs), and RemovedFromGame on removal.</summary>
    public class PixObject
    {
        internal PixScene containingScene;

        public PixObject()
        {
        }

        /// <summary>The scene this object has been added to, or null.</summary>
        public PixScene ContainingScene { get { return containingScene; } }

        public virtual void AddedToGame()
        {
        }

        public virtual void RemovedFromGame()
        {
        }

        public virtual void Update(float secondsElapsed)
        {
        }
    }

    /// <summary>
    /// An image drawn at (X, Y) in its scene's world space (or screen space with DrawAbsolute). Depth 0 is
    /// in front, 1 at the back. Width/Height are the source size (image, SrcRectangle or frame) times Scale.
    /// </summary>
    public class PixDrawable : PixObject
    {
        protected PixScene scene;
        protected PixImage image;
        protected Rectangle srcRectangle;
        /// <summary>Unscaled size; Width/Height return these times Scale.</summary>
        protected float width, height;

        public float X { get; set; }
        public float Y { get; set; }
        public float Depth { get; set; }
        public PixColor Color { get; set; }
        public float Scale { get; set; }
        public bool DrawAbsolute { get; set; }
        public bool Visible { get; set; }

        public PixDrawable()
        {
            Color = PixColor.White;
            Scale = 1f;
            Visible = true;
            Depth = 0.5f;
        }

        public PixDrawable(PixImage image) : this()
        {
            Image = image;
        }

        public PixDrawable(string imageName) : this(PixGame.Instance.GetImage(imageName))
        {
        }

        /// <summary>Setting the image resets SrcRectangle and the size to the whole image.</summary>
        public virtual PixImage Image
        {
            get { return image; }
            set
            {
                image = value;
                if (value != null)
                {
                    srcRectangle = new Rectangle(0, 0, value.Width, value.Height);
                    width = value.Width;
                    height = value.Height;
                }
            }
        }

        /// <summary>The part of the image drawn, in image pixels. Larger than the image stretches it
        /// (the 1x1 white pixel becomes a filled rectangle). Sets the size.</summary>
        public Rectangle SrcRectangle
        {
            get { return srcRectangle; }
            set
            {
                srcRectangle = value;
                width = value.Width;
                height = value.Height;
            }
        }

        public float Width { get { return width * Scale; } }
        public float Height { get { return height * Scale; } }
        public float MidX { get { return X + Width / 2f; } }
        public float MidY { get { return Y + Height / 2f; } }
        public Vector2 MidPoint { get { return new Vector2(MidX, MidY); } }
        public Vector2 Position { get { return new Vector2(X, Y); } }

        public virtual Rectangle BoundingBox
        {
            get { return new Rectangle((int)Math.Floor(X), (int)Math.Floor(Y), (int)Math.Round(Width), (int)Math.Round(Height)); }
        }

        public PixScene Scene { get { return scene; } }

        /// <summary>Called by the scene when the object is added (before AddedToGame); may be called by hand
        /// to draw an object that is not in a scene.</summary>
        public virtual void SetScene(PixScene scene)
        {
            this.scene = scene;
        }

        /// <summary>The scene to draw into: the object's own, or else the game's current one.</summary>
        protected PixScene DrawTarget
        {
            get { return scene ?? (PixGame.Instance != null ? PixGame.Instance.Scene : null); }
        }

        public virtual void Draw()
        {
            if (!Visible || image == null) return;
            DrawImageRegion(image, srcRectangle);
        }

        /// <summary>Draws a region of an image at (X, Y) with this drawable's colour, scale, depth and
        /// DrawAbsolute setting.</summary>
        protected void DrawImageRegion(PixImage img, Rectangle src)
        {
            PixScene target = DrawTarget;
            if (target != null)
            {
                if (DrawAbsolute)
                    target.DrawImageAbsolute(img, X, Y, Depth, ref src, Color, Scale);
                else
                    target.DrawImage(img, X, Y, Depth, ref src, Color, Scale);
            }
            else if (PixGame.Instance != null)
            {
                PixGame.Instance.DrawImageScreen(img, X, Y, src, Color, Scale, Scale, Depth);
            }
        }
    }

    /// <summary>
    /// An image drawn as a nine-patch stretched to Width x Height: square corners of a third of the image
    /// width, stretched edges and centre. Starts at the image's own size.
    /// </summary>
    public class NinePatchDrawable : PixDrawable
    {
        private int corner;

        public NinePatchDrawable(PixImage ninePatch) : base(ninePatch)
        {
            corner = ninePatch.Width / 3;
        }

        /// <summary>The size of a corner cell, in image pixels.</summary>
        public int CornerTexelWidth { get { return corner; } }
        public int CornerTexelHeight { get { return corner; } }

        public new float Width { get { return width; } set { width = value; } }
        public new float Height { get { return height; } set { height = value; } }

        public override Rectangle BoundingBox
        {
            get { return new Rectangle((int)Math.Floor(X), (int)Math.Floor(Y), (int)Math.Round(width), (int)Math.Round(height)); }
        }

        public override void Draw()
        {
            if (!Visible || image == null) return;
            PixScene target = DrawTarget;
            if (target == null) return;
            DrawNinePatch(target, image, X, Y, width, height, corner, Depth, Color, DrawAbsolute);
        }

        /// <summary>Draws a nine-patch image into a scene (world space, or screen space when absolute), or
        /// without a scene at screen (x, y) through PixGame.DrawImageScreen.</summary>
        public static void DrawNinePatch(PixScene target, PixImage img, float x, float y, float w, float h, int corner, float depth, PixColor color, bool absolute)
        {
            int iw = img.Width, ih = img.Height;
            // Corners shrink when the patch is smaller than two corners.
            float cw = Math.Min(corner, w / 2f), ch = Math.Min(corner, h / 2f);
            float midW = Math.Max(0, w - 2 * cw), midH = Math.Max(0, h - 2 * ch);
            int srcMidW = Math.Max(1, iw - 2 * corner), srcMidH = Math.Max(1, ih - 2 * corner);

            float[] xs = { x, x + cw, x + cw + midW };
            float[] ws = { cw, midW, cw };
            int[] sxs = { 0, corner, iw - corner };
            int[] sws = { corner, srcMidW, corner };
            float[] ys = { y, y + ch, y + ch + midH };
            float[] hs = { ch, midH, ch };
            int[] sys = { 0, corner, ih - corner };
            int[] shs = { corner, srcMidH, corner };

            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    if (ws[col] <= 0 || hs[row] <= 0 || sws[col] <= 0 || shs[row] <= 0) continue;
                    Rectangle src = new Rectangle(sxs[col], sys[row], sws[col], shs[row]);
                    if (target != null)
                        target.DrawImageStretched(img, xs[col], ys[row], ws[col], hs[row], depth, src, color, absolute);
                    else
                        PixGame.Instance.DrawImageScreen(img, xs[col], ys[row], src, color, ws[col] / src.Width, hs[row] / src.Height, depth);
                }
            }
        }
    }
}
