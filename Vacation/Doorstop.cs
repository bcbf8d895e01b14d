/*
 * A doorstop that can be linked to a DoorstopDoor. While linked, taking it closes that door, drops
 * the link and makes the doorstop visible. Once unlinked, it behaves as a normal pickup.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Doorstop : InventoryItem
    {
        public Doorstop()
            : base("Doorstop")
        {
            Name = "Doorstop";
        }

        public DoorstopDoor Door { get; set; }

        public override bool Pickup(PixEntity entity)
        {
            // While a door is set, only the player can take it, and any other entity gets false.
            if (Door != null)
            {
                if (entity is AdventurePlayer)
                {
                    Door.Close();
                    Door = null;
                    Visible = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return base.Pickup(entity);
        }
    }
}
