/*
 * Dad's tackle box refuses any add that isn't forced. Removals succeed only while Dad is catching,
 * and the player remarks on it; otherwise Dad objects and nothing is removed.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class TackleBox : ItemContainer
	{
		public TackleBox ()
		{
			Image = PixGame.Instance.GetImage("TackleBox");
			
			ItemXOffset = PixGame.PixelScale;
			ItemYOffset = PixGame.PixelScale * 6;
			
			Name = "Tackle Box";
			LookAtString = "It's Dad's Tackle Box.";
			Open = true;
		}
		
		public override bool AddItem (InventoryItem item, bool force)
		{
			// A non-forced add makes the player say "Why?" and returns false without calling the
			// base.
			if(!force)
			{
				AdventureGameState.Instance.Player.SayText("Why?");
				return false;
			}
			
			return base.AddItem (item, force);
		}
		
		public override bool RemoveItem (InventoryItem item, bool force)
		{
			if(!Dad.Instance.Catching)
			{
				Dad.Instance.SayText("Hey! Leave my spare\nfishing line alone!");
				return false;
			}
			
			AdventureGameState.Instance.Player.SayText("He's too busy with that\n\"fish\" to notice!");
			return base.RemoveItem (item, force);
		}
	}
}
