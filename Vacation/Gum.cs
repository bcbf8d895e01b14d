/*
 * A wad of gum that makes the player remark on it the first time it is picked up. It then picks up
 * normally.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class Gum : InventoryItem
    {
        public Gum()
            : base("GumOnBench")
        {
            Name = "Wad of Gum";
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
        }

        public override bool Pickup(PixEntity entity)
        {
            // The "IckGum" save key is set after the remark, so the line is spoken once across
            // saved games.
            if (!PixSaveState.HasKey("IckGum"))
            {
                AdventureGameState.Instance.Player.SayText("Ick! I can't believe\nI'm doing this!");
                PixSaveState.SetBool("IckGum", true);
            }
            return base.Pickup(entity);
        }
    }
}
