/*
 * A street room that adds nothing to its base; only the MainStreetEnd backdrop name is passed on,
 * and no exits are added.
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
    public class MainStreetEnd : MainStreetRoom
    {
        public MainStreetEnd(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreetEnd")
        { }
    }
}
