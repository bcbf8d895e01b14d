// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A drawable that takes part in collision checks: one collision group (SetCollisionGroup replaces it),
    /// an optional pixel mask, CollisionEnabled, and a CollisionPriority that orders the scene's group
    /// lists (higher first) when the object is added to a scene.
    /// </summary>
    public class PixCollidableObject : PixDrawable
    {
        protected PixMask mask;
        private string collisionGroup;

        public PixCollidableObject()
        {
            CollisionEnabled = true;
            CollisionPriority = 0.5f;
        }

        public PixMask Mask { get { return mask; } }
        public bool CollisionEnabled { get; set; }
        /// <summary>Read when the object is added to a scene: higher priorities come first in CheckCollision.
        /// Default 0.5 (the game lowers it to 0.1-0.4 to lose, raises it to 0.6 to win).</summary>
        public float CollisionPriority { get; set; }
        public string CollisionGroup { get { return collisionGroup; } }

        public void SetCollisionGroup(string group)
        {
            if (collisionGroup == group) return;
            PixScene s = containingScene;
            if (s != null) s.RemoveFromGroup(this);
            collisionGroup = group;
            if (s != null) s.AddToGroup(this);
        }

        /// <summary>The rectangle the sprite is drawn in (world pixels), which the mask maps onto.</summary>
        internal Rectangle SpriteRectangle
        {
            get { return new Rectangle((int)Math.Floor(X), (int)Math.Floor(Y), (int)Math.Round(Width), (int)Math.Round(Height)); }
        }
    }

    /// <summary>
    /// A per-pixel solidity map (alpha &gt; 0) of an image's texture. MaskOffsetX/Y are the texture
    /// coordinates of the region tested (the current frame, or a chunk).
    /// </summary>
    public class PixMask
    {
        private readonly bool[] solid;
        private readonly int texWidth, texHeight;

        public PixMask(PixImage image)
        {
            if (image == null) throw new ArgumentNullException("image", "PixelEngine: a PixMask needs an image");
            Image = image;
            Color[] pixels = image.GetPixels();
            texWidth = image.Width;
            texHeight = image.Height;
            solid = new bool[pixels.Length];
            for (int i = 0; i < pixels.Length; i++) solid[i] = pixels[i].A > 0;
            MaskOffsetX = image.XOffset;
            MaskOffsetY = image.YOffset;
        }

        public PixImage Image { get; private set; }
        public int MaskOffsetX { get; set; }
        public int MaskOffsetY { get; set; }

        /// <summary>Whether the texel at texture coordinates (x, y) is solid; false outside the image.</summary>
        public bool IsSolid(int textureX, int textureY)
        {
            int x = textureX - Image.XOffset, y = textureY - Image.YOffset;
            if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return false;
            return solid[y * texWidth + x];
        }

        /// <summary>Whether the mask is solid at a point given relative to the tested region.</summary>
        public bool IsSolidLocal(int localX, int localY)
        {
            return IsSolid(MaskOffsetX + localX, MaskOffsetY + localY);
        }
    }

    /// <summary>Pixel-perfect overlap tests: bounding boxes first, then the solid pixels of the masks.</summary>
    public static class PixelCollision
    {
        public static bool CheckCollision(PixEntity a, PixEntity b)
        {
            if (a == null || b == null) return false;
            return Overlap(a, a.Mask, b, b.Mask);
        }

        public static bool CheckCollision(PixEntity a, PixMask maskA, PixEntity b, PixMask maskB)
        {
            if (a == null || b == null) return false;
            return Overlap(a, maskA, b, maskB);
        }

        /// <summary>Whether the solid pixels of two masks overlap, each mask laid 1:1 over its rectangle
        /// starting at its offsets. A null mask counts as solid over its whole rectangle.</summary>
        public static bool IntersectPixels(Rectangle rectA, PixMask maskA, Rectangle rectB, PixMask maskB)
        {
            Rectangle overlap = Rectangle.Intersect(rectA, rectB);
            if (overlap.Width <= 0 || overlap.Height <= 0) return false;
            if (maskA == null && maskB == null) return true;
            for (int y = overlap.Top; y < overlap.Bottom; y++)
            {
                for (int x = overlap.Left; x < overlap.Right; x++)
                {
                    if ((maskA == null || maskA.IsSolidLocal(x - rectA.X, y - rectA.Y))
                        && (maskB == null || maskB.IsSolidLocal(x - rectB.X, y - rectB.Y)))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Bounding boxes must intersect; then, when a mask is given, a solid pixel of each (a null mask is
        /// solid) must meet inside both boxes. Masks map onto the sprite rectangles divided by Scale.
        /// </summary>
        internal static bool Overlap(PixCollidableObject a, PixMask maskA, PixCollidableObject b, PixMask maskB)
        {
            Rectangle boxA = a.BoundingBox, boxB = b.BoundingBox;
            Rectangle overlap = Rectangle.Intersect(boxA, boxB);
            if (overlap.Width <= 0 || overlap.Height <= 0) return false;
            if (maskA == null && maskB == null) return true;

            Rectangle spriteA = a.SpriteRectangle, spriteB = b.SpriteRectangle;
            float scaleA = a.Scale <= 0 ? 1 : a.Scale, scaleB = b.Scale <= 0 ? 1 : b.Scale;
            for (int y = overlap.Top; y < overlap.Bottom; y++)
            {
                for (int x = overlap.Left; x < overlap.Right; x++)
                {
                    if (SolidAt(maskA, spriteA, scaleA, x, y) && SolidAt(maskB, spriteB, scaleB, x, y))
                        return true;
                }
            }
            return false;
        }

        private static bool SolidAt(PixMask mask, Rectangle sprite, float scale, int x, int y)
        {
            if (mask == null) return true;
            if (x < sprite.X || y < sprite.Y || x >= sprite.Right || y >= sprite.Bottom) return false;
            int lx = (int)((x - sprite.X) / scale), ly = (int)((y - sprite.Y) / scale);
            return mask.IsSolidLocal(lx, ly);
        }
    }
}
