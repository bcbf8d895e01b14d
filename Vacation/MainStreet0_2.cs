/*
 * A street room with no objects or exits of its own; only the base setup with the MainStreet0-2
 * backdrop runs.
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
    public class MainStreet0_2 : MainStreetRoom
    {
        public MainStreet0_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreet0-2")
        { }
    }
}
