/*
 * An inventory item the player can carry, named "Umbrella".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class UmbrellaItem : InventoryItem
    {
        public UmbrellaItem()
            : base("UmbrellaItem")
        {
            Name = "Umbrella";
        }
    }
}
