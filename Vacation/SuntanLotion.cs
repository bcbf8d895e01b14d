/*
 * Plural-named, indivisible suntan lotion. The player cannot take it from the tanning neighbour
 * while he is applying it; any other pickup proceeds normally.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class SuntanLotion : InventoryItem
    {
        public SuntanLotion()
            : base("SuntanLotion")
        {
            Name = "Suntan Lotion";
            IsNamePlural = true;
            IsDivisible = false;
        }

        public override bool Pickup(PixEntity entity)
        {
            if (entity is AdventurePlayer)
            {
                // Blocks the take only when the lotion sits in the neighbour's container and he is
                // getting lotion. In that case the player comments and the method returns false.
                if (Container == NeighborTanning.Instance && NeighborTanning.Instance.GettingLotion)
                {
                    AdventureGameState.Instance.Player.SayText("He's using it!", 2);
                    return false;
                }
            }
            return base.Pickup(entity);
        }
    }
}
