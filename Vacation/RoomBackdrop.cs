using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class RoomBackdrop : PixDrawable
    {
        Rectangle imageRectangle;
        public RoomBackdrop()
        {
            Scale = KarateGame.PixelScale;
        }
        
        public override void Draw()
        {
            if (!Visible) return;
            scene = KarateGame.Instance.Scene;
            imageRectangle.Width = Image.Width;
            imageRectangle.Height = Image.Height;
            
            // Screen offset of the backdrop's left edge; when it is off to the left, the modulo
            // keeps only the part of one tile left over, so tiling starts just left of the screen.
            int amnt = (int)X - (int)PixGame.Instance.CameraX;
            if (amnt < 0) 
            {
                amnt %= (int)(imageRectangle.Width * Scale);
            }
            else if (amnt > PixGame.Instance.ScreenWidth) 
            {
                // Nothing to draw when the backdrop starts past the right screen edge.
                return;
            }
            amnt += (int)PixGame.Instance.CameraX;
            // Draw the backdrop
            int end = Math.Min((int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth), (int)X + srcRectangle.Width);
            while (amnt < end) {
                scene.DrawImage(Image, amnt, Y, Depth, ref imageRectangle, Color, Scale);
                amnt += (int)(imageRectangle.Width * Scale);
            }
        }
    }
}
