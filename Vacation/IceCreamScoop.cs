/*
 * A falling blob pulled down by gravity. Once it drops within one scaled pixel of its room's
 * floor, it plays a splat and five splashes if that room is on screen, then removes itself.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class IceCreamScoop : RoomObject
	{
		/// <summary>
		/// Worked out again from the current X on each read, so a scoop flying past a room edge
		/// counts as in the next room of the same zone.
		/// </summary>
		public override Room Room
		{
			get
			{
				if (base.Room == null) return null;
				else return AdventureGameState.Instance.GetContainingRoom(base.Room.Zone,X,-10);
			}
			set => base.Room = value;
		}

		public IceCreamScoop()
			:base()
		{
			Image = PixGame.Instance.GetImage("BirdShit");
			Gravity = (11 * 11) * PixGame.PixelScale;

			CollisionEnabled = true;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if (Y > Room.FloorMid - PixGame.PixelScale)
			{
				if (Room == AdventureGameState.Instance.CurrentRoom)
				{
					PixGame.Instance.PlaySound("Splat", Volume);

					for(int i=0; i<5; i++)
					{
						InGame.Instance.PixelParticleSystem.Emit("WaterSplash",X + PixGame.PixelScale,Y + PixGame.PixelScale,0,0,.2f,Color);
					}
				}

				PixGame.Instance.RemoveObject(this);
			}
		}
	}
}
