/*
 * Loops a gum bubble that is hidden between blows. AddedToGame plays Pop, whose callback hides the
 * bubble and starts a random countdown. When Update sees the countdown drop below zero, it shows
 * the bubble and plays the three-frame Blow sequence.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class GumBubble : RoomObject
	{
		private float secondsToBubble;
		
		public GumBubble ()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("GumBubble"), PixGame.PixelScale * 6, PixGame.PixelScale * 6);
			
			Animation.AddSequence("Pop", new[] { 0 }, 0f, false, Pop);
			Animation.AddSequence("Blow", new[] { 0, 1, 2 }, 1f, false, Blow);
			
			base.Visible = false;
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			
			Animation.PlaySequence("Pop");
		}
		
		private void Pop()
		{
			base.Visible = false;
			
			// Sounds play only when this object's room is the current room, so bubbles in other
			// rooms stay silent.
			if(Room == AdventureGameState.Instance.CurrentRoom)
			{
				PixGame.Instance.PlaySound("GumPop", Volume);
			}
			
			secondsToBubble = 5 + PixGame.Random.Next() * 10f;
		}
		
		private void Blow()
		{
			if(Room == AdventureGameState.Instance.CurrentRoom)
			{
				PixGame.Instance.PlaySound("GumBlow", Volume);
			}
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			secondsToBubble -= secondsElapsed;
			
			if(secondsToBubble < 0)
			{
				base.Visible = true;
				
				Animation.PlaySequence("Blow", 0, true);
				
				// A countdown of 100 stops Update from restarting Blow every frame until Pop sets
				// a new delay.
				secondsToBubble = 100;
			}
		}
	}
}
