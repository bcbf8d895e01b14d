/*
 * An inventory item the player can carry, shown as "Beach Towel".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BeachTowel : InventoryItem
    {
        public BeachTowel()
            : base("BeachTowelItem")
        {
            Name = "Beach Towel";
        }
    }
}
