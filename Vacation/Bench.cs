/*
 * An always-open container with a fixed item position that refuses direct item use; any item taken
 * from it gets the GumItem image before the base removal runs.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class Bench : ItemContainer
	{
		
		public Bench ()
		{
			Image = PixGame.Instance.GetImage("Bench");
			Open = true;
			
			ItemDepth = 0.8f;
			
			ItemXOffset = PixGame.PixelScale * 5;
			ItemYOffset = PixGame.PixelScale * 8;
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			return false;
		}
		
		public override bool RemoveItem (InventoryItem item, bool force)
		{
			item.Image = PixGame.Instance.GetImage("GumItem");
			
			return base.RemoveItem (item, force);
		}
	}
}
