/*
 * The maid bustles in place; the first time the player touches her, the player says one line. A
 * save flag keeps the line from repeating.
 */
using AdventureLib;
using PixelEngine;

namespace Vacation
{
	public class Maid : RoomObject
	{
		public Maid()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("Maid"), PixGame.PixelScale*9, PixGame.PixelScale*17);
			Animation.AddSequence("Bustle", new int[] {0, 0, 1, 0, 1, 1}, 0.5f, true);
			Animation.PlaySequence("Bustle");
			
			Depth = 0.35f;
			
			CollisionEnabled = true;
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
			// Once "MaidMessage" is saved, the collision isn't checked again.
			if(!PixSaveState.HasKey("MaidMessage"))
			{
				if(PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player))
				{
					AdventureGameState.Instance.Player.SayText("I don't want the\nmaid to see me!", 3.0f);
					
					PixSaveState.SetBool("MaidMessage", true);
				}
			}
		}
	}
}
