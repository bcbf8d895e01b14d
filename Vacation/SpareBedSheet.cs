/*
 * An inventory item the player can carry, named "Spare Bed Sheet".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class SpareBedSheet : InventoryItem
    {
        public SpareBedSheet() : base("SpareBedSheet")
        {
            Name = "Spare Bed Sheet";
        }
    }
}
