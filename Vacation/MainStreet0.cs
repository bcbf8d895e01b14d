/*
 * Sets up a street room with exits on both sides, a locked door, and a table where Mom sits with a
 * chair on each side; crackers appear on the table only between the ActOne and ActTwo keys.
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
    public class MainStreet0 : MainStreetRoom
    {
        public MainStreet0(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet0")
        {
            AddLeftExit();
            AddRightExit();

            Door d = new LockedDoor();
            d.X = StartX + PixGame.PixelScale * 35;
            AddObject(d, FloorBack - (PixGame.PixelScale * 2));

            float tableY = FloorBack;
            SimpleObject table = new SimpleObject("CafeTable");
            table.X = StartX + PixGame.PixelScale * 107;
            AddObject(table, tableY);

            SimpleObject l = new SimpleObject("ChairLeft");
            // Each chair overlaps the table by one pixel-scale unit: the left one ends one unit
            // past the table's left edge, the right one starts one unit before its right edge.
            l.X = table.X - l.Width + PixGame.PixelScale;
            AddObject(l, tableY);

            SimpleObject r = new SimpleObject("ChairRight");
            r.X = table.BoundingBox.Right - PixGame.PixelScale;
            AddObject(r, tableY);


            Mom m = new Mom();
            m.X = r.X - (PixGame.PixelScale * 2);
            AddObject(m, tableY - (PixGame.PixelScale * 3));

            if (PixSaveState.HasKey("ActOne") && !PixSaveState.HasKey("ActTwo"))
            {
                SimpleObject so = new SimpleObject("Crackers");
                so.Depth = 0.7f;
                // Puts the crackers' right edge two units past Mom's X.
                so.X = m.X - so.Width + (PixGame.PixelScale * 2);
                AddObject(so, table.Y + PixGame.PixelScale);
            }
        }

    }
}
