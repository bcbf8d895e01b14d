/*
 * A background image that scrolls sideways and tiles across a fixed screen rectangle. Update
 * advances a wrapped offset from DX, and Draw repeats the image from that offset until the
 * rectangle's right edge is covered.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class ScrollingBackdrop : PixDrawable
    {
        public float DX { get; set; }
        public Rectangle ScreenRectangle { get; set; }
        float xOffset;

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            xOffset += DX * secondsElapsed;
            // Wrapping keeps the offset within one scaled tile. For example, a 100-wide image at
            // scale 2 gives 200, so an offset of 250 becomes 50.
            xOffset %= Image.Width * Scale;
            // A negative DX leaves a negative remainder; one tile width brings it back in range.
            if (xOffset < 0)
                xOffset += Image.Width * Scale;
        }

        public override void Draw()
        {
            if (!Visible)
                return;

            // Drawing starts one offset left of the rectangle. The do-while draws at least one
            // tile, then adds tiles until it reaches the right edge.
            float x = ScreenRectangle.X - xOffset;
            do
            {
                Scene.DrawImageAbsolute(Image, x, ScreenRectangle.Y, Depth, Color, Scale);
                x += Image.Width * Scale;
            }
            while (x < ScreenRectangle.Right);
        }
    }
}
