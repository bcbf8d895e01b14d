/*
 * Soda cup that starts behind the counter and can be filled; Fill renames it and sets Full.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
    public class SodaCup : InventoryItem
    {
        /// <summary>
        /// Depth the base constructor gave the item, restored once the cup is picked up.
        /// </summary>
        float originalDepth;

        bool full;
        public bool Full
        {
            get { return full; }
            private set { full = value; }
        }

        public SodaCup()
            : base("SodaCup")
        {
            Name = "Soda Cup";
            originalDepth = Depth;
            Depth = 0.8f;
        }

        public void Fill()
        {
            Name = "Cup full of soda";
            Full = true;
        }

        public override bool Pickup(PixelEngine.PixEntity entity)
        {
            if (entity is AdventurePlayer)
            {
                // A cup deeper than 0.7 is behind the counter, and a player shallower than 0.7
                // can't reach it. A successful pickup returns true without calling the base
                // Pickup.
                if (this.Depth > 0.7f && entity.Depth < 0.7f)
                {
                    AdventureGameState.Instance.Player.SayText("Can't reach.\nIt is behind the counter.");
                    return false;
                }
                
                Depth = originalDepth;
                return true;
            }
            return false;
        }
    }
}
