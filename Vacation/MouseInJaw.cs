/*
 * Falling mouse that lands on the floor line, thumps on hard landings, and ends the arcade state
 * when it comes down near the left edge.
 */
using System;
using PixelEngine;

using Microsoft.Xna.Framework;
using System.Linq;

namespace Vacation
{
	public class MouseInJaw : PixEntity
	{
		public MouseInJaw() : base()
		{
			Image = PixelGame.Instance.GetImage("MouseInJaw");
			Gravity = JawGame.PixelScale * 11 * 11;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if(Y > JawGame.Instance.BaseY - Height)
			{
				Y = JawGame.Instance.BaseY - Height;

				// Volume scales with landing speed and is capped at 1. With PixGame.PixelScale 3,
				// a speed of 30 gives 0.5, and landings below 0.25 play no sound.
				float relVolume = Math.Min(Speed / (PixGame.PixelScale * 20), 1);

				if(relVolume > 0.25f)
					PixelGame.Instance.PlaySound("Bounce", relVolume);
				
				DY = 0;

				// A landing within 15 scaled pixels of the left edge, over the hole, leaves the
				// game and scatters the cabinet's mouse.
				if(X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 15)
				{
					PixelGame.Instance.PopGameState();
					CabinetJaw.Instance.DisperseMouse();
				}
			}
		}
	}
}
