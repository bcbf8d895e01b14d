/*
 * Same balcony layout as MainStreet2_2 on the MainStreet2-3 backdrop: camera raised 30 units and a
 * balcony on the front floor line.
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
    public class MainStreet2_3 : BalconyRoom
    {
        public MainStreet2_3(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet2-3")
        {
            CameraYOffset = PixGame.PixelScale * 30;

            Balcony b = new Balcony();
            b.X = StartX + PixGame.PixelScale * 11;
            AddObject(b, FloorFront);

            // The walking limits sit one unit inside the balcony's left and right edges.
            StartMoveX = b.X + PixGame.PixelScale;
            EndMoveX = b.BoundingBox.Right - PixGame.PixelScale;
        }
    }
}
