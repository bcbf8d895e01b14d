/*
 * An inventory item the player can carry, named "Sci-Fi Book".
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class SciFiBook : InventoryItem
    {
        public SciFiBook()
            : base("SciFiBook")
        {
            Name = "Sci-Fi Book";
        }
    }
}
