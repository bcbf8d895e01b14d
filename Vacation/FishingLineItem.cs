/*
 * An inventory item the player can carry, named "Fishing Line".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class FishingLineItem : InventoryItem
    {
        public FishingLineItem()
            : base("FishingLine")
        {
            Name = "Fishing Line";
        }
    }
}
