/*
 * Arcade state for the claw-style "The Jaw" game. It builds the backdrop, rods, controller, jaw,
 * fishing line, mouse, hole and timer once in the constructor. Start adds them to the scene and
 * Stop removes everything. A round begins on ArcadeButton1 and runs a ten-second countdown that
 * forces JawController.Trigger at zero. JawController ends the round through StopGame when the
 * carriage returns home.
 */
using System;
using PixelEngine;
using AdventureLib;

namespace Vacation
{
	public class JawGame : ArcadeGameState
	{
		public static JawGame Instance { get; private set; }
		/// <summary>
		/// Shared by Jaw, JawController and MouseInJaw, which all read it for sizes and speeds.
		/// </summary>
		public static int PixelScale;
		
		public float StartY { get; private set; }
		public float StartX { get; private set; }
		public float BaseY { get; private set; }
		public Jaw Jaw { get; private set; }
		public JawController JawController { get; private set; }
		public MouseInJaw Mouse { get; private set; }

		public PixDrawable Hole { get; private set; }

		private TextBlock timer;
		
		private float timerSeconds;
		private int oldTimerSeconds;

		private NinePatchDrawable jawBackdrop;
		private NinePatchDrawable rodLeftRight;
		private FishingLine line;
		
		public JawGame() : base("TheJaw", "The Jaw", 250, 200, "JawOutline")
		{
			// Instance and PixelScale must be set before the entities are built, since the
			// JawController constructor already reads JawGame.Instance.ArcadeScreenRectangle and
			// PixelScale.
			Instance = this;

			// Floored 1.5 times the arcade scale: an ArcadePixelScale of 3 gives 4, and 2 gives 3.
			PixelScale = (int)Math.Floor(ArcadePixelScale * 1.5f);
			canAbort = false;

			StartY = ArcadeScreenRectangle.Y + PixelScale * 20;
			StartX = ArcadeScreenRectangle.X + PixelScale * 5;
			BaseY = ArcadeScreenRectangle.Bottom - PixelScale * 3;
			
			jawBackdrop = new NinePatchDrawable(PixelGame.Instance.GetImage("JawBackdrop"));
			jawBackdrop.X = ArcadeScreenRectangle.X;
			jawBackdrop.Y = ArcadeScreenRectangle.Y;
			jawBackdrop.Width = ArcadeScreenRectangle.Width;
			jawBackdrop.Height = ArcadeScreenRectangle.Height;
			jawBackdrop.Depth = 0.9f;

			rodLeftRight = new NinePatchDrawable(PixelGame.Instance.GetImage("RodLeftRight"));
			rodLeftRight.Width = ArcadeScreenRectangle.Width - PixelScale * 4;
			rodLeftRight.Height = PixelScale * 4;
			rodLeftRight.X = ArcadeScreenRectangle.X + PixelScale * 2;
			rodLeftRight.Y = StartY + PixelScale * 2;
			
			JawController = new JawController();
			JawController.Color = new PixColor(0.2f, 0.2f, 0.2f);
			JawController.X = StartX;
			JawController.Y = StartY;

			Jaw = new Jaw();
			Jaw.Depth = 0.6f;
			// Centres the wider jaw under the carriage by shifting it left by half the width
			// difference.
			Jaw.X = JawController.X - (Jaw.Width - JawController.Width) / 2;
			Jaw.Y = JawController.Y + PixelScale * 30;

			line = new FishingLine(JawController, Jaw, PixelScale);
			line.Color = new PixColor(0f, 0f, 0f, 0.4f);
			
			Mouse = new MouseInJaw();
			Mouse.X = ArcadeScreenRectangle.Right - PixelScale * 40;
			// The mouse starts resting on the floor line, 40 scaled pixels from the right edge.
			Mouse.Y = BaseY - Mouse.Height;

			Mouse.GenerateCollisionMaskFromImage();
			Mouse.CollisionEnabled = true;

			Hole = new PixDrawable(PixelGame.Instance.SingleWhitePixelImage);
			Hole.Depth = 0.8f;
			Hole.Color = new PixColor(98, 86, 6);
			Hole.SrcRectangle = new Microsoft.Xna.Framework.Rectangle(0, 0, PixelScale * 16, PixelScale * 6);
			Hole.X = ArcadeScreenRectangle.X + PixelScale * 8;
			Hole.Y = ArcadeScreenRectangle.Bottom - Hole.Height - PixelScale * 2;
			
			timer		= new TextBlock();
			timer.HorizontalAlignment = EHorizontalAlignment.Center;
			timer.VerticalAlignment = EVerticalAlignment.Top;
			timer.HorizontalPadding	= PixelScale * 7;
			timer.VerticalPadding	= PixelScale * 2;
			
			arcadeDock.Children.Add(timer);

			var inputCluster = new HorizontalStack();
			inputCluster.HorizontalAlignment = EHorizontalAlignment.Left;
			inputCluster.VerticalAlignment = EVerticalAlignment.Bottom;
			arcadeButtonDock.Children.Add(inputCluster);
			inputCluster.Children.Add(new ScalableTouchButton("Left", "ArrowLeft"));
			inputCluster.Children.Add(new ScalableTouchButton("Right", "ArrowRight"));
			arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton1", "ArrowDown") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Bottom });
		}

		public override void Initialize()
		{
		}

		public override void Start()
		{
			base.Start();

			Scene.AddObject(jawBackdrop);
			Scene.AddObject(JawController);
			Scene.AddObject(Jaw);
			Scene.AddObject(rodLeftRight);
			Scene.AddObject(line);
			Scene.AddObject(Hole);
			Scene.AddObject(Mouse);
			

			uiDock.Visible = true;

			ResetTimer();
		}

		public override void Stop()
		{
			base.Stop();

			// Removes every scene object, including those added by the entities themselves, such
			// as the controller's vertical rod.
			Scene.RemoveAllObjects();
		}

		public void ResetTimer()
		{
			timerSeconds = 10;
			timer.Text = "10";
		}
		
		public override void StartGame()
		{
			base.StartGame();
			
			arcadeButtonDock.Visible = ShowTouchControls;
			uiDock.Visible = false;
			
			ResetTimer();
		}

		public override void StopGame()
		{
			// InGame is cleared here. That halts the countdown and input steering and lets Update
			// accept ArcadeButton1 again to start a new round.
			arcadeDock.Visible = false;
			arcadeButtonDock.Visible = false;
			uiDock.Visible = true;
			InGame = false;
		}
		
		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);

			if(!InGame)
			{
				// While idle, ArcadeButton1 inserts a coin and starts a round, and ArcadeQuit
				// leaves the arcade state.
				if(PixGame.InputManager.WasClicked("ArcadeButton1"))
				{
					PixGame.Instance.PlaySound("CoinInsert");
					StartGame();
				}
				else if(PixGame.InputManager.WasClicked("ArcadeQuit"))
					PixGame.Instance.PopGameState();
			}
			else
			{
				if(!JawController.Triggered)
				{
					timerSeconds -= secondsElapsed;

					// The countdown is shown rounded up. For example, 9.2 seconds displays as 10
					// and 0.3 as 1, so 0 only appears once the time has run out.
					int roundedSeconds = (int)Math.Ceiling(timerSeconds);
					
					if(roundedSeconds == 0)
						JawController.Trigger();

					if(timerSeconds != oldTimerSeconds)
						timer.Text = roundedSeconds.ToString("00");

					oldTimerSeconds = (int)Math.Ceiling(timerSeconds);
				}
			}
		}
	}
}
