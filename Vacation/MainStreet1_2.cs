/*
 * Street room holding a balcony and, until UmbrellaInPlace is saved, an umbrella hung from it.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PixelEngine;

namespace Vacation
{
    public class MainStreet1_2 : MainStreetRoom
    {
        public MainStreet1_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet1-2")
        {
            Balcony b = new Balcony();
            b.X = StartX + (PixGame.PixelScale * 6);
            // The balcony's Y is set directly, so it is added without a floor line.
            b.Y = StartY + (PixGame.PixelScale * 31);
            AddObject(b);

            if (!PixSaveState.HasKey("UmbrellaInPlace"))
            {
                Umbrella u = new Umbrella();
                u.Depth = 0.6f;
                // Ten units left of the balcony's right edge and two units above its bottom.
                u.X = b.BoundingBox.Right - (PixGame.PixelScale * 10);
                AddObject(u, b.BoundingBox.Bottom - (PixGame.PixelScale * 2));
            }
        }
    }
}
