/*
 * A soda fountain that fills a SodaCup, but only when the player is at depth 0.7 or more, which
 * CounterDoor.PlayerEnter sets by putting them behind the counter. A cup that is already full gets
 * a refusal line instead.
 */
using System.Linq;
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class SodaMachine:InteractableEntity
	{
    public SodaMachine ()
      : base("SodaMachine")
    {
			Depth = 0.8f;
			Name = "Soda Machine";
			LookAtString = "Sugary goodness!";
    }

		public override bool CanItemInteract (InventoryItem item)
    {
			return item is SodaCup;
    }

    /// <summary>
    /// The text does not depend on the item, since CanItemInteract already limits use to SodaCup.
    /// </summary>
    public override string GetItemInteractText (InventoryItem item)
    {
      return "Fill cup with soda";
    }

		public override void ItemInteract (InventoryItem item)
    {
      if (AdventureGameState.Instance.Player.Depth < 0.7f)
      {
        AdventureGameState.Instance.Player.SayText("I can't reach\nit from here.");
      }
      else
      {
        // The cast is valid only because CanItemInteract lets nothing but a SodaCup through.
        var s = (SodaCup) item;
        if (s.Full)
        {
          AdventureGameState.Instance.Player.SayText("It's already\nfull of soda!");
        }
        else
        {
          PixGame.Instance.PlaySound("SodaFountain",Volume);
          AdventureGameState.Instance.Player.Freeze();
					// The empty line acts as a one-second timer that keeps the player frozen while
					// the fountain sound plays.
					AdventureGameState.Instance.Player.SayText("", 1, () => {
            AdventureGameState.Instance.Player.Unfreeze();
          });

          s.Fill();
        }
			}
    }
  }
}
