/*
 * Same empty pattern with the MainStreetEnd-2 backdrop: no objects, no exits and no Start logic
 * beyond the base room.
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
    public class MainStreetEnd_2 : MainStreetRoom
    {
        public MainStreetEnd_2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "MainStreetEnd-2")
        { }
    }
}
