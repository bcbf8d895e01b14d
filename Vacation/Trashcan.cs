/*
 * An open trashcan whose item offset follows the item: its height minus 4 game pixels, but never
 * less than 2 game pixels.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class Trashcan : ItemContainer
	{	
		public override float ItemYOffset
		{
			get
			{
				return Math.Max(Item.Height - PixGame.PixelScale * 4, PixGame.PixelScale * 2);
			}
		}
		
		public Trashcan ()
		{
			Image = PixGame.Instance.GetImage("Trashcan");
			Open = true;
			
			ItemDepth = 0.7f;
			
			Name = "Trashcan";
		}
	}
}
