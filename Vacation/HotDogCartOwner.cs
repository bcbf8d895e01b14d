/*
 * Makes the hot dog vendor shout a random sales line every 5 to 9 seconds. He stays quiet for that
 * round if the player is talking, but the timer resets either way.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class HotDogCartOwner : Speaker
	{
		RandomBucket<string> speechBucket;
		
		float speechSeconds;
		
		public HotDogCartOwner()
		{
			Image = PixGame.Instance.GetImage("HotDogCartOwner");
			Name = "Hot Dog Vendor";
			LookAtString = "He seems very big\non Hot Dogs.";
			
			speechBucket = new RandomBucket<string>();
			speechBucket.Add("Git yer Hot Dogz here!");
			speechBucket.Add("Hot, Hot, Hot Dogz!");
			speechBucket.Add("Hottest Dogz around!");
			speechBucket.Add("Tasty Hot Dogz!");
			speechBucket.Add("Yummy Hot Dogz!");
			speechBucket.Add("You know you want one!");
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
			// speechSeconds starts at 0, so the first call gives his first line.
			speechSeconds -= secondsElapsed;
			if(speechSeconds < 0)
			{
				if(!AdventureGameState.Instance.Player.Speaking)
				{
					SayText(speechBucket.Choose());
				}
				// Random.Next(5) returns 0–4, which gives a gap of 5–9 seconds.
				speechSeconds = 5 + PixGame.Random.Next(5);
			}
		}
	}
}
