/*
 * A falling dropping that checks three outcomes each frame in order: reaching the floor, hitting
 * the player, or hitting a Speaker other than the ice cream truck. Any of them removes it.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{	
	public class BirdShit : RoomObject
	{
		public override Room Room
		{
			get
			{
				// Reports the room in the same zone that contains its current X at height -10, so
				// the room follows the dropping sideways rather than the room it was added to.
				return (base.Room == null)?null:AdventureGameState.Instance.GetContainingRoom(base.Room.Zone, X, -10);
			}
			set
			{
				base.Room = value;
			}
		}
		
		
		public BirdShit ()
		{
			Image = PixGame.Instance.GetImage("BirdShit");
			
			Gravity = PixGame.PixelScale * 11 * 11;
			Depth = 0.3f;
			
			CollisionEnabled = true;
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
			
			var remove = false;
			
			if(Y > Room.FloorMid - PixGame.PixelScale)
			{
				remove = true;
			}
			else if(PixelCollision.CheckCollision(this, AdventureGameState.Instance.Player))
			{
				// The player says "Gross!" only when able to move and not already talking, but the
				// dropping is removed either way.
				if(AdventureGameState.Instance.Player.CanMove && !AdventureGameState.Instance.Player.Speaking)
				{
					AdventureGameState.Instance.Player.SayText("Gross!", 2);
				}
				remove = true;
			}
			else
			{
				var s = Scene.CheckCollision(this, "Interactable") as Speaker;
			
				if(s != null && !(s is IceCreamTruck))
				{
					if(!s.Speaking)
					{
						s.SayText("Ick!", 2);
					}
					remove = true;
				}
			}
			
			if(remove)
			{
				// The sound and the five splash particles play only when this is the current room;
				// removal happens in every case.
				if(Room == AdventureGameState.Instance.CurrentRoom)
				{
					PixGame.Instance.PlaySound("Splat", Volume);
					for(var i = 0; i < 5; ++i)
					{
						InGame.Instance.PixelParticleSystem.Emit("WaterSplash", X + PixGame.PixelScale, Y + PixGame.PixelScale, 0, 0, 0.2f, PixColor.White);
					}
				}
			
				PixGame.Instance.RemoveObject(this);
			}
		}
		
	}
}
