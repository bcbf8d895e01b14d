// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A sprite with motion (DX, DY in px/s, Gravity in px/s²), an optional animation and collision mask.
    /// base.Update integrates DY += Gravity*dt, X += DX*dt, Y += DY*dt and advances the animation; the mask
    /// follows the animation's current frame.
    /// </summary>
    public class PixEntity : PixCollidableObject
    {
        private PixAnimation animation;

        public PixEntity()
        {
        }

        public float DX { get; set; }
        public float DY { get; set; }
        public float Gravity { get; set; }

        public float Speed { get { return (float)Math.Sqrt(DX * DX + DY * DY); } }

        /// <summary>Setting an animation sizes the entity to one frame.</summary>
        public PixAnimation Animation
        {
            get { return animation; }
            set
            {
                animation = value;
                if (value != null)
                {
                    width = value.SpriteWidth;
                    height = value.SpriteHeight;
                    SyncMaskToAnimation();
                }
                else if (image != null)
                {
                    width = srcRectangle.Width;
                    height = srcRectangle.Height;
                }
            }
        }

        /// <summary>The entity's own image, or else its animation's sheet.</summary>
        public override PixImage Image
        {
            get { return image ?? (animation != null ? animation.Image : null); }
            set
            {
                base.Image = value;
                if (animation != null)
                {
                    width = animation.SpriteWidth;
                    height = animation.SpriteHeight;
                }
            }
        }

        /// <summary>Called by PixObjectPool each time the object is obtained; resets state for reuse.</summary>
        public virtual void Initialize()
        {
        }

        public void GenerateCollisionMaskFromAnimation()
        {
            if (animation == null) throw new InvalidOperationException("PixelEngine: GenerateCollisionMaskFromAnimation needs an Animation");
            mask = new PixMask(animation.Image);
            SyncMaskToAnimation();
        }

        public void GenerateCollisionMaskFromImage()
        {
            PixImage img = Image;
            if (img == null) throw new InvalidOperationException("PixelEngine: GenerateCollisionMaskFromImage needs an Image");
            mask = new PixMask(img);
            SyncMaskToAnimation();
        }

        /// <summary>A mask from a separate image laid out like the sprite (same frames).</summary>
        public void GenerateCollisionMaskFromImage(PixImage maskImage)
        {
            mask = new PixMask(maskImage);
            SyncMaskToAnimation();
        }

        /// <summary>Moves the mask to the animation's current frame now (it otherwise follows in Update).</summary>
        public void UpdateMaskFromAnimation()
        {
            SyncMaskToAnimation();
        }

        private void SyncMaskToAnimation()
        {
            if (mask == null || animation == null) return;
            Rectangle r = animation.SpriteSubRectangle;
            mask.MaskOffsetX = r.X + mask.Image.XOffset;
            mask.MaskOffsetY = r.Y + mask.Image.YOffset;
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            // The mask is synced before the animation advances, so it follows the frame one tick late
            // (UpdateMaskFromAnimation syncs at once).
            SyncMaskToAnimation();
            DY += Gravity * secondsElapsed;
            X += DX * secondsElapsed;
            Y += DY * secondsElapsed;
            if (animation != null) animation.Update(secondsElapsed);
        }

        public override void Draw()
        {
            if (!Visible) return;
            if (animation != null)
                DrawImageRegion(animation.Image, animation.SpriteSubRectangle);
            else if (image != null)
                DrawImageRegion(image, srcRectangle);
        }
    }
}
