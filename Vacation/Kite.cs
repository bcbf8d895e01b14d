/*
 * Runs a kite the player flies on a string. Adding it marks the player as flying, shows the kite
 * arrows only on touch-only devices, adds the string to the scene, and starts the kite 2 game
 * pixels above the player. Interacting removes it and gives the player an unbroken KiteItem. Each
 * frame it drifts right, and the vertical input moves it within limits measured from the player.
 */
using System;
using PixelEngine;
using AdventureLib;
using Microsoft.Xna.Framework;

namespace Vacation
{	
	public class Kite : MovingRoomObject, IFishingLineEndpoint
	{
		private FishingLine kiteString;
	
		float maxStringLength = PixGame.PixelScale * 50;
	
		public override bool CheckLeftEdge ()
		{
			return true;
		}
		
		public override bool CheckRightEdge ()
		{
			return true;
		}
		
		public Vector2 Offset
		{
			get
			{
				return new Vector2(PixGame.PixelScale * 3, PixGame.PixelScale * 4);
			}
		}
		
		public Kite ()
		{
			Image = PixGame.Instance.GetImage("Kite");
			
			// The string is a FishingLine from the player to this kite, which serves as its
			// IFishingLineEndpoint. It enters and leaves the scene together with the kite.
			kiteString = new FishingLine(InGame.Instance.Player, this);
			kiteString.SkipFactor = 0.1f;
			
			Depth = 0.1f;
			Gravity = 0;
			
			CollisionPriority = 0.9f;
			
			ActionString = "Stop flying Kite";
		}
		
		
		public override void Interact (RoomObject entity)
		{
			if(entity is AdventurePlayer)
			{
				Scene.RemoveObject(this);
				
				AdventureGameState.Instance.Player.Item = new KiteItem {
					Broken = false
				};
				InGame.Instance.Player.FlyingKite = false;
				InGame.Instance.KiteArrows.Visible = false;
			}
		}
		
		public override void AddedToGame ()
		{
			base.AddedToGame ();
			
			InGame.Instance.KiteArrows.Visible = PixGameBase.IsTouchOnly;
			
			InGame.Instance.Player.FlyingKite = true;
			
			PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
			
			Scene.AddObject(kiteString);
			
			Y = AdventureGameState.Instance.Player.Y - PixGame.PixelScale * 2;
		}
		
		public override void RemovedFromGame ()
		{
			base.RemovedFromGame ();
			
			Scene.RemoveObject(kiteString);
		}
		
		public override void Update (float secondsElapsed)
		{
			base.Update (secondsElapsed);
		
			// The horizontal speed gains 30 game pixels per second of push, and the same frame
			// damps it by 5 percent.
			DX += PixGame.PixelScale * 30 * secondsElapsed;
			
			float dy = -PixGame.InputManager.GetAxis("MoveUpDown") * 50 * secondsElapsed;
			
			// Up input gives a negative dy. The kite may climb only while it is less than
			// maxStringLength above the player, and may sink only while it is more than 2 game
			// pixels above. After any allowed move, the string's MaxDist is set to the vertical
			// gap.
			if(dy > 0 || (AdventureGameState.Instance.Player.Y - Y) < maxStringLength )
			{
				if(dy < 0 || (AdventureGameState.Instance.Player.Y - Y) > PixGame.PixelScale * 2)
				{
					Y += dy;
				}
				
				kiteString.MaxDist = Math.Abs(Y - AdventureGameState.Instance.Player.Y);
			}
			
			DX *= 0.95f;
		}
		
	}
}
