/*
 * A standing umbrella that, when the kite collides with it, adds an UmbrellaItem at its X and MidY
 * on the current room's floor level, then removes itself.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class Umbrella : RoomObject
	{
		public Umbrella ()
		{
			Image = PixGame.Instance.GetImage("Umbrella");
			
			CollisionEnabled = true;
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			if(Scene.CheckCollision(this, "Interactable") is Kite)
			{
				Room.AddObject(new UmbrellaItem {
					X = X,
					Y = MidY,
					FloorLevel = AdventureGameState.Instance.CurrentRoom.FloorMid
				});
				
				Room.RemoveObject(this);
			}
		}
		
	}
}
