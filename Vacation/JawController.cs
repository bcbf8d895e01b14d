/*
 * Player-driven carriage for the claw game, run as a state machine. Before Trigger, the left/right
 * axis accelerates it along the rod within the screen margins. After Trigger, it drops until the
 * jaw nears the floor, then closes the jaw and grabs the MouseInJaw if the two are centred closely
 * enough. It then climbs back to StartY and slides left to StartX, where it reopens the jaw,
 * clears its state and calls JawGame.StopGame. While the mouse is held it is pinned to the jaw,
 * and it slips down in steps until it falls free.
 */
using System;
using PixelEngine;

using Microsoft.Xna.Framework;

namespace Vacation
{
	public class JawController : PixEntity, IFishingLineEndpoint
	{
		private float Drag = 0.2f;
		
		/// <summary>
		/// Set by Trigger and cleared only when the carriage is back at StartX; JawGame stops its
		/// countdown while this is true.
		/// </summary>
		public bool Triggered { get; private set; }
		
		private bool gotMouse = false;
		private Vector2 mouseOffset;
		private float slipSeconds;
		private float grip;
		private int numSlip;

		private PixSoundInstance motorSound;
		private NinePatchDrawable rodUpDown;
		
		public JawController() : base()
		{
			Image = PixelGame.Instance.SingleWhitePixelImage;
			SrcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, JawGame.PixelScale * 8, JawGame.PixelScale * 8);
			Depth = 0.3f;

			rodUpDown = new NinePatchDrawable(PixelGame.Instance.GetImage("RodUpDown"));
			rodUpDown.Depth = 0.4f;
			rodUpDown.Width = JawGame.PixelScale * 4;
			rodUpDown.Y = JawGame.Instance.ArcadeScreenRectangle.Y + JawGame.PixelScale * 2;
		}

		public Vector2 Offset
		{
			get
			{
				return new Vector2(JawGame.PixelScale * 3, JawGame.PixelScale * 7);
			}
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			Scene.AddObject(rodUpDown);
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
			
			Scene.RemoveObject(rodUpDown);

			if(motorSound != null)
			{
				motorSound.Stop();
				motorSound = null;
			}
		}
		
		public void Trigger()
		{
			Triggered = true;
			DX = 0;
			DY = JawGame.PixelScale * 20;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
			
			rodUpDown.X = X + JawGame.PixelScale * 2;
			// The vertical rod starts two scaled pixels below the screen top and stretches down to
			// the carriage's current Y.
			rodUpDown.Height = Y - JawGame.Instance.ArcadeScreenRectangle.Y;

			float dirX = 0;
			
			if(JawGame.Instance.InGame)
				dirX = PixGame.InputManager.GetAxis("MoveLeftRight");
			
			if(!Triggered)
			{
				// Axis input adds acceleration of 150 scaled pixels per second squared, so speed
				// builds up over several frames rather than jumping.
				DX += dirX * JawGame.PixelScale * 150 * secondsElapsed;
				
				var vDrag = DX * Drag * secondsElapsed * 15;
				// Same capped damping as the jaw but four times stronger: at 60 fps a DX of 100
				// loses 5 per frame.
				var finalDrag = Math.Abs(vDrag) > Math.Abs(DX) ? DX : vDrag;
				DX -= finalDrag;

				// Unlike the jaw, the carriage stops dead at a margin rather than bouncing.
				if(X < JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5)
				{
					X = JawGame.Instance.ArcadeScreenRectangle.X + JawGame.PixelScale * 5;
					DX = 0;
				}
				else if(BoundingBox.Right > JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5)
				{
					X = JawGame.Instance.ArcadeScreenRectangle.Right - JawGame.PixelScale * 5 - Width;
					DX = 0;
				}
				
				if(JawGame.Instance.InGame && PixGame.InputManager.WasPressed("ArcadeButton1"))
					Trigger();
			}
			else
			{
				if(DY > 0)
				{
					// The carriage turns around once its bottom passes 40 scaled pixels above
					// BaseY. That puts the jaw, which hangs 30 below, at about floor level.
					if(BoundingBox.Bottom > JawGame.Instance.BaseY - JawGame.PixelScale * 40)
					{
						DY = -DY;
						
						JawGame.Instance.Jaw.Animation.PlaySequence("Closed");
						PixelGame.Instance.PlaySound("DefaultItem");

						float dist = Math.Abs(JawGame.Instance.Jaw.MidX - JawGame.Instance.Mouse.MidX);
						
						if(dist < JawGame.PixelScale * 5)
						{
							gotMouse = true;
							// Grip falls linearly with horizontal misalignment. With PixelScale 4,
							// a gap of 0 gives grip 1, a gap of 10 gives 0.5, and a gap of 20 or
							// more misses entirely.
							grip = 1 - (dist / (JawGame.PixelScale * 5));

							mouseOffset = JawGame.Instance.Mouse.Position - JawGame.Instance.Jaw.Position;
							numSlip = 0;
							UpdateSlip();
						}
					}
				}
				else if(DY < 0)
				{
					// At the top, vertical motion ends and the carriage heads left at 30 scaled
					// pixels per second toward the drop point.
					if(Y < JawGame.Instance.StartY)
					{
						Y = JawGame.Instance.StartY;
						DY = 0;
						DX = -JawGame.PixelScale * 30;
					}
				}

				// Reaching StartX ends the round. The jaw reopens, any held mouse is let go at
				// that spot, and the game returns to its idle screen.
				if(X < JawGame.Instance.StartX)
				{
					X = JawGame.Instance.StartX;
					DX = 0;

					JawGame.Instance.Jaw.Animation.PlaySequence("Open");
					PixelGame.Instance.PlaySound("DefaultItem");

					gotMouse = false;
					Triggered = false;
					JawGame.Instance.StopGame();
				}
			}
			
			// The motor loop plays while the player steers or during the automatic
			// drop-and-return. It is stopped and released as soon as the carriage is idle.
			if(dirX == 0 && !Triggered)
			{
				if(motorSound != null)
				{
					motorSound.Stop();
					motorSound = null;
				}
			}
			else
			{
				if(motorSound == null)
					motorSound = PixelGame.Instance.StartSound("MotorServo", true);
			}
			
			if(gotMouse)
			{
				slipSeconds -= secondsElapsed;

				// Each time the slip timer expires the mouse sinks one scaled pixel in the jaw. On
				// the third slip (numSlip reaches 3) it is released and falls under its own
				// gravity.
				if(slipSeconds < 0)
				{
					mouseOffset.Y += JawGame.PixelScale;
					numSlip++;

					if(numSlip > 2)
						gotMouse = false;

					UpdateSlip();
				}
				
				JawGame.Instance.Mouse.X = JawGame.Instance.Jaw.X + mouseOffset.X;
				JawGame.Instance.Mouse.Y = JawGame.Instance.Jaw.Y + mouseOffset.Y;

				// Velocities are zeroed so the mouse's own physics cannot build up speed while it
				// is being positioned by hand.
				JawGame.Instance.Mouse.DX = 0;
				JawGame.Instance.Mouse.DY = 0;
			}
		}

		private void UpdateSlip()
		{
			// The next slip comes after at least grip seconds plus a random extra scaled by grip,
			// so a near-centred grab holds far longer than an edge grab.
			slipSeconds = grip + PixelGame.Random.Next() * grip * 2.2f;
		}
	}
}
