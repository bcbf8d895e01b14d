/*
 * An inventory item the player can carry, named "Cracker".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Cracker : InventoryItem
    {
        public Cracker()
            : base("CrackerItem")
        {
            Name = "Cracker";
        }
    }
}
