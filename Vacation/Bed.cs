/*
 * Defines two bedroom fixtures: an always-open item container drawn as a bed, and a bookshelf that
 * alternates between two images each time one is built.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class Bed : ItemContainer
	{
		public Bed()
		{
			Image = PixGame.Instance.GetImage("Bed");
			Depth = 0.9f;
			Open = true;
			ItemXOffset = PixGame.PixelScale*9;
			ItemYOffset = PixGame.PixelScale*10;
		}
	}
	
	public class Bookshelf : InteractableEntity
	{
		private static bool flip = false;
		
		public Bookshelf(string genre)
			: base(flip ? "Bookshelf" : "Bookshelf2")
		{
			flip = !flip;
			Name = "Bookshelf";
			Depth = 0.9f;
			LookAtString = genre;
		}
	}
}
