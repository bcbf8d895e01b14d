/*
 * The ice cream vendor, whose interaction only ever makes the player say he has no money.
 */
using Microsoft.Xna.Framework;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class IceCreamVendor : Speaker
	{
		public static IceCreamVendor Instance
		{
			get;
			private set;
		}
		
		public override Rectangle BoundingBox
		{
			get
			{
				// The hit area extends 2 pixels below the drawn frame.
				return new Rectangle((int)X, (int)Y, (int)Width, (int)Height + PixGame.PixelScale*2);
			}
		}
		
		public IceCreamVendor()
		{
			Instance = this;
			Animation = new PixAnimation(PixGame.Instance.GetImage("IceCreamVendor"), PixGame.PixelScale*7, PixGame.PixelScale*9);
			Animation.AddSequence("Stand", new int[] {0});
			
			ActionString = "Buy an Ice Cream";
		}
		
		public override void Interact(RoomObject entity)
		{
			// Doesn't call base.Interact; only the player gets the reply.
			if(entity is AdventurePlayer)
			{
				AdventureGameState.Instance.Player.SayText("I don't have any money.");
			}
		}
	}
}
