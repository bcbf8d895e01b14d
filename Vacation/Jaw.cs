/*
 * Swinging jaw sprite that keeps a fixed vertical distance below the JawController but moves
 * horizontally on its own velocity. Each frame that velocity is damped, and it bounces weakly off
 * the screen's side margins.
 */
using System;
using PixelEngine;

using Microsoft.Xna.Framework;

namespace Vacation
{
	public class Jaw : PixEntity, IFishingLineEndpoint
	{
		private float Drag = 0.05f;
		
		public Jaw() : base()
		{
			Animation = new PixAnimation(PixelGame.Instance.GetImage("Jaw"), JawGame.PixelScale * 17, JawGame.PixelScale * 17);
			Animation.AddSequence("Open", new int[] { 0 }, 0f, false);
			Animation.AddSequence("Closed", new int[] { 1 }, 0f, false);
			GenerateCollisionMaskFromAnimation();
			
			CollisionEnabled = true;
		}

		public Vector2 Offset
		{
			get
			{
				return new Vector2(JawGame.PixelScale * 8, 0);
			}
		}
		
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
			var vDrag = DX * Drag * secondsElapsed * 15;
			// Drag is capped at DX itself, so damping can stop the jaw but never reverse it. At 60
			// frames per second the factor is 0.05*15/60 = 0.0125, so a DX of 100 loses 1.25 per
			// frame.
			var finalDrag = Math.Abs(vDrag) > Math.Abs(DX) ? DX : vDrag;
			DX -= finalDrag;

			Y = JawGame.Instance.JawController.Y + JawGame.PixelScale * 30;

			if(X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5)
			{
				X = JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5;
				// Clamped to the margin and sent back at a quarter of the speed, so the jaw
				// rebounds instead of sticking to the wall.
				DX = -DX * 0.25f;
			}
			else if(BoundingBox.Right > JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5)
			{
				X = JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5 - Width;
				DX = -DX * 0.25f;
			}
		}
	}
}
