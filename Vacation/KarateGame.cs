/*
 * Side-scrolling karate high-score game built as a singleton HiScoreGameState. The constructor
 * registers sounds and sets up the lives display, touch controls, particle types and a vertical
 * camera offset that centres the room. StartGame creates a fresh KaratePlayer, resets rooms and
 * particles, and starts looping music. UpdateGame handles the respawn delay after PlayerDie, has
 * the camera follow the player, advances rooms and particles, and derives Meters from the camera
 * position.
 */
using System;
using PixelEngine;

namespace Vacation
{
	public class KarateGame : HiScoreGameState
	{
		/// <summary>
		/// The single instance is created during static initialisation, so the constructor's sound
		/// and UI setup happens once.
		/// </summary>
		private static KarateGame instance = new KarateGame();
		public static KarateGame Instance { get { return instance; } }

		public KaratePlayer Player { get; private set; }
		
		public PixelParticleSystem KarateParticleSystem { get; private set; }
		
		public static int PixelScale;

		public float FloorOffset;
		
		public int Meters { get; private set; }
		private int lastMeters;

		private int numLives;

		
		private HorizontalStack lifeDisplay;
		
		float resetSeconds;

		PixSoundInstance backgroundMusic;

		public KarateGame() : base("KarateBattle", "Karate BATTLE!", 300, 200, new PixColor(59, 157, 255), PixColor.Black)
		{
			PixelScale = (int)Math.Floor(ArcadePixelScale * 1.5f);
			
			PixelGame.Instance.AddSound("AsianSomethingBleep");
			PixelGame.Instance.AddSound("KarateDie");
			PixelGame.Instance.AddSound("KarateEnemyDie");
			PixelGame.Instance.AddSound("KarateJump");
			PixelGame.Instance.AddSound("KarateLand");
			PixelGame.Instance.AddSound("KaratePunch");
			PixelGame.Instance.AddSound("KarateSmash");

			lifeDisplay = new HorizontalStack();
			lifeDisplay.HorizontalAlignment = EHorizontalAlignment.Left;
			lifeDisplay.VerticalAlignment = EVerticalAlignment.Bottom;
			arcadeDock.Children.Add(lifeDisplay);
			
			var inputCluster = new VerticalStack();
			inputCluster.HorizontalAlignment = EHorizontalAlignment.Left;
			inputCluster.VerticalAlignment = EVerticalAlignment.Bottom;
			arcadeButtonDock.Children.Add(inputCluster);
			inputCluster.Children.Add(new ScalableTouchButton("MenuUp", "ArrowUp"));
			inputCluster.Children.Add(new ScalableTouchButton("Down", "ArrowDown"));
			arcadeButtonDock.Children.Add(new ScalableTouchButton("ArcadeButton2", "FireButton") { HorizontalAlignment = EHorizontalAlignment.Center, VerticalAlignment = EVerticalAlignment.Bottom });

			KarateParticleSystem = new PixelParticleSystem(PixelScale, 256);

			float roomHeight = 96 * PixelScale;
			// Centres a room 96 scaled pixels tall in the arcade screen. With PixelScale 4 the
			// room is 384 tall, so a 480-tall screen gives an offset of 48 above and below.
			float offset = (ArcadeScreenRectangle.Height - roomHeight) / 2.0f;
			FloorOffset = 82 * PixelScale;

			scene.CameraY = -(ArcadeScreenRectangle.Y + offset);

			// Both pixel particle types share gravity and land on FloorOffset, differing only in
			// launch speed and spread.
			KarateParticleSystem.AddParticleType("Pixel", new SimplePhysicsParticle() { Duration = 1, DurationRand = 0.8f, DX = 45 * PixelScale, DY = -30 * PixelScale, VelocityRand = 15 * PixelScale, Gravity = 90 * PixelScale, BaseY = FloorOffset, Fade = true });
			KarateParticleSystem.AddParticleType("PixelBreak", new SimplePhysicsParticle() { Duration = 1, DurationRand = 0.8f, DX = 25 * PixelScale, DY = -15 * PixelScale, VelocityRand = 20 * PixelScale, Gravity = 90 * PixelScale, BaseY = FloorOffset, Fade = true });

			KarateParticleSystem.AddParticleType("PetalBackground", new DriftParticle() { Duration = 4, DurationRand = 0.5f, DriftDX = 20 * PixelScale, DriftDY = 10 * PixelScale, DriftDelta = 15 * PixelScale, BaseY = FloorOffset - 6 * PixelScale, Fade = true });
			KarateParticleSystem.AddParticleType("PetalForeground", new DriftParticle() { Duration = 4, DurationRand = 0.5f, DriftDX = 20 * PixelScale, DriftDY = 10 * PixelScale, DriftDelta = 15 * PixelScale, BaseY = FloorOffset + 11 * PixelScale, Fade = true });
		}

		public override void StartGame()
		{
			base.StartGame();

			resetSeconds = 0;
			numLives = 3;

			UpdateLifeDisplay();
			
			KarateRoom.InitalizeRooms();
			KarateParticleSystem.Clear();
			
			Player = new KaratePlayer();
			scene.AddObject(Player);
			
			Player.StartRunning();
			Player.Enabled = true;

			backgroundMusic = PixelGame.Instance.StartSound("AsianSomethingBleep", true);
		}

		public void UpdateLifeDisplay()
		{
			lifeDisplay.Children.Clear();

			// Shows one icon fewer than numLives, so the starting three lives appear as two
			// spare-life icons.
			for(int i = 0; i < numLives - 1; i++)
				lifeDisplay.Children.Add(new ImageElement("KarateLife") { HorizontalPadding = PixelScale * 2 });
			
			PixelGame.Instance.UserInterface.NeedLayoutUpdate = true;
		}
		
		public override void StopGame()
		{
			// The music is stopped and released before the base state shuts the game down.
			backgroundMusic.Stop();
			backgroundMusic = null;

			base.StopGame();
		}

		public void PlayerDie()
		{
			numLives --;
			
			// Death does not end play at once: UpdateGame waits two seconds before either
			// respawning or calling GameOver.
			resetSeconds = 2;
		}
		
		public override void UpdateGame(float secondsElapsed)
		{
			base.UpdateGame(secondsElapsed);

			if(resetSeconds > 0)
			{
				resetSeconds -= secondsElapsed;

				if(resetSeconds <= 0)
				{
					// When the last life is gone, GameOver is called and the rest of the frame's
					// update is skipped.
					if(numLives == 0)
					{
						GameOver();
						return;
					}
					else
					{
						UpdateLifeDisplay();
						
						// The player respawns up to 100 screen-scale pixels back, but never before
						// the current room's start. For example, with PixGame.PixelScale 3, a
						// death at X 1000 respawns at 700 unless the room start plus offset is
						// larger.
						Player.X = Math.Max(KarateRoom.CurrentRoom.StartX + Player.PlayerXOffset, Player.X - PixGame.PixelScale * 100);
						
						Player.Reset();
						Player.StartRunning();
					}
				}
			}
			
			// The camera keeps the player at PlayerXOffset from the screen's left edge.
			float cameraX = Player.X - Player.PlayerXOffset - ArcadeScreenRectangle.X;
			scene.CameraX = (int)cameraX;

			KarateRoom.UpdateRooms();
			
			KarateParticleSystem.Update(secondsElapsed);

			// Distance is counted from the camera in units of ten scaled pixels: with PixelScale
			// 4, a CameraX of 400 gives 10 metres.
			Meters = (int)(scene.CameraX / (PixelScale * 10));
			
			lastMeters = Meters;
		}

		public override void DrawGame()
		{
			base.DrawGame();
			
			// Particles are drawn after the rooms so they appear over the scenery.
			KarateRoom.DrawRooms();
			KarateParticleSystem.Draw();
		}
	}
}
