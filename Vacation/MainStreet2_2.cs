/*
 * BalconyRoom narrows a street room's floor offsets to one unit at the front and three at mid and
 * back; MainStreet2_2 uses it with a raised camera and a balcony.
 */
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class BalconyRoom : MainStreetRoom
    {
        public BalconyRoom(string zone, int xOffset, int yOffset, string backdropImage) : 
            base(zone, xOffset, yOffset, backdropImage)
        {
            FloorFrontOffset = PixGame.PixelScale;
            FloorMidOffset = 3 * PixGame.PixelScale;
            FloorBackOffset = 3 * PixGame.PixelScale;
        }
    }

    public class MainStreet2_2 : BalconyRoom
    {
        public MainStreet2_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet2-2")
        {
            CameraYOffset = PixGame.PixelScale * 30;

            Balcony b = new Balcony();
            b.X = StartX + PixGame.PixelScale * 11;
            AddObject(b, FloorFront);

            // StartMoveX and EndMoveX are set one unit inside each balcony edge.
            StartMoveX = b.X + PixGame.PixelScale;
            EndMoveX = b.BoundingBox.Right - PixGame.PixelScale;
        }
    }
}
