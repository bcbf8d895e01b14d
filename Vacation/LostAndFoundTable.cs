/*
 * A table that takes any held item and keeps its own list of placed items. ItemInteract drops the
 * held item centred on the player. AddObject places an item from code by sliding it right from the
 * table's X until it overlaps no listed item.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class LostAndFoundTable : ItemContainer
	{
		public LostAndFoundTable ()
		{
			Image = PixGame.Instance.GetImage("LostAndFoundTable");
			
			Open = true;
		}
		
		public override bool CanItemInteract (InventoryItem item)
		{
			return true;
		}
		
		public override string GetItemInteractText (InventoryItem item)
		{
			return "Put " + item.Name + " on table";
		}
		
		public override void ItemInteract (InventoryItem item)
		{
			AdventureGameState.Instance.Player.Item = null;
			PixGame.Instance.PlaySound(item.Sound);
			
			item.X = AdventureGameState.Instance.Player.MidX -item.Width/2;
			
			// Items rest one game pixel below the table top with gravity turned off, so they stay
			// on the table instead of falling.
			Room.AddObject(item, BoundingBox.Top + PixGame.PixelScale);
			item.Gravity = 0;
			
			item.Container = this;
			items.Add(item);
		}
		
		
		/// <summary>
		/// Removal ignores force, always returns true, and clears both the item's Container and its
		/// list entry.
		/// </summary>
		public override bool RemoveItem (InventoryItem item, bool force)
		{
			Room.RemoveObject(item);
			item.Container = null;
			items.Remove(item);
			
			return true;
		}
		
		System.Collections.Generic.List<InventoryItem> items = new System.Collections.Generic.List<InventoryItem>();
		
		public void AddObject(InventoryItem item)
		{
			var x = X;
			
			Room.AddObject(item, BoundingBox.Top + PixGame.PixelScale);
			
			bool shouldRetry = false;
			
			do
			{
				shouldRetry = false;
				
				// The first position tried is already one game pixel right of X, and each overlap
				// with a placed item moves the item one more pixel.
				x += PixGame.PixelScale;
				
				item.X = x;
				
				foreach(var placedItem in items)
				{
					if(PixelCollision.CheckCollision(item, placedItem))
					{
						shouldRetry = true;
						break;
					}
				}
			} while(shouldRetry);
			
					
			item.Gravity = 0;
			
			item.Container = this;
			items.Add(item);
		}
	}
}
