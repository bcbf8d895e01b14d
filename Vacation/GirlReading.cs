/*
 * The seated reading figure: a still Read frame by default, a two-frame Slump sequence at 0.25 per
 * frame, and yellow speech text.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class GirlReading : Speaker
	{
		public GirlReading ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GirlReading"), PixGame.PixelScale * 11, PixGame.PixelScale * 9);
			
			Animation.AddSequence("Read", new[] { 0 }, 0f, false);
			Animation.AddSequence("Slump", new[] { 1, 2 }, 0.25f, false);
			
			Animation.PlaySequence("Read");
			
			Depth = 0.65f;
			
			TextBubble.Text.Color = PixColor.Yellow;
		}
	}
}
