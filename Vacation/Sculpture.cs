/*
 * Sculpture that can never be picked up: Pickup always returns false, and a player who tries gets
 * a line about stealing.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class Sculpture : InventoryItem
    {
        public override bool Pickup(PixelEngine.PixEntity entity)
        {
            if (entity is AdventurePlayer)
            {
                AdventureGameState.Instance.Player.SayText("That would be stealing!");                
            }
            return false;
        }

        public Sculpture()
            : base("Sculpture")
        {
            Name = "Sculpture";
        }
    }
}
