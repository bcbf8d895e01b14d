/*
 * A dispenser that turns the player's "Suntan Lotion" into "Itching Lotion" by renaming the item.
 * Only that item name is accepted.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class CleaningSolution:InteractableEntity
	{
    public CleaningSolution ()
      : base("CleaningSolution")
    {
			Name = "Cleaning Solution";
			ActionString = "Read label on Cleaning\nSolution Dispenser";
			LookAtString = "WARNING: Use gloves!\nCauses skin irritation.";
    }

		public override bool CanItemInteract (InventoryItem item)
    {
			return item.Name=="Suntan Lotion";
    }

    public override string GetItemInteractText (InventoryItem item)
    {
			if(item.Name=="Suntan Lotion") {
				return "Fill Suntan Lotion with\nCleaning Solution";
			} else {
				// This returns null for any other item, but CanItemInteract already rejects those.
				return null;
			}
    }

		public override void ItemInteract (InventoryItem item)
    {
			// The change is only a rename of the same item object, so later code recognises it by
			// the new name.
			item.Name = "Itching Lotion";
			PixGame.Instance.PlaySound( "Lotion", Volume );
			AdventureGameState.Instance.Player.SayText( "I almost feel bad about this.\nAlmost..." );
    }
  }
}
