/*
 * Draws its image repeated side by side from X across the visible part of its span, whose width
 * comes from SrcRectangle.
 */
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
            
            int drawX = (int)X - (int)PixGame.Instance.CameraX;
            if (drawX < 0) 
            {
                // C# % keeps the sign, so this snaps to the tile grid just left of the screen: X
                // 0, camera 250 and a 100-pixel scaled tile give -250, then -50, so tiles are
                // drawn at world 200, 300 and so on.
                drawX %= (int)(imageRectangle.Width * Scale);
            }
            else if (drawX > PixGame.Instance.ScreenWidth) 
            {
                return;
            }
            drawX += (int)PixGame.Instance.CameraX;
            // Draw the backdrop
            int end = Math.Min((int)(PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth), (int)X + srcRectangle.Width);
            while (drawX < end) {
                scene.DrawImage(Image, drawX, Y, Depth, ref imageRectangle, Color, Scale);
                drawX += (int)(imageRectangle.Width * Scale);
            }
        }
    }
}
