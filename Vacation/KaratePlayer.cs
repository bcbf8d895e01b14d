/*
 * Models the running player. Update moves the player and clamps it to the floor, then handles
 * slide-breakables, obstacles, attack input, enemies and weapons before slide and jump input.
 * Short timers carry state across frames: collideSeconds is a grounded grace window,
 * jumpPressedSeconds buffers a jump press, and hitSeconds and hitDelaySeconds time an attack and
 * its cooldown. Input is ignored until Enabled is set and after death.
 */
using System;

namespace Vacation
{
	public class KaratePlayer : PixelEngine.PixEntity
	{
		public static float RunSpeed;
		public float BaseY;

		private float playerGravity;
		private float jumpVelocity;
		public float PlayerXOffset = KarateGame.PixelScale * 20;

		private bool colliding = false;
		private float collideSeconds = 0;
		private bool ducking = false;
		private bool jumping = false;
		/// <summary>
		/// Acts as a jump-press buffer. A press stays usable for 0.1 s, so pressing just before
		/// landing still makes a jump on landing.
		/// </summary>
		private float jumpPressedSeconds = 0;
		private bool dead = false;
		private float hitSeconds;
		private float hitDelaySeconds;
		private bool enabled = false;

		private static float baseRunSpeed = 90;
		/// <summary>
		/// Works out to 90 / 7.5 = 12, the speed value given to the Run and RunPunch sequences.
		/// </summary>
		private float runAnimationSpeed = baseRunSpeed / 7.5f;
		private bool hitting = false;
		private PixelEngine.PixMask attackMask;

		public bool Dead
		{
			get { return dead; }
		}

		public bool Jumping
		{
			get { return jumping; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		public KaratePlayer()
		{
			RunSpeed = baseRunSpeed * KarateGame.PixelScale;

			playerGravity = 1300 * KarateGame.PixelScale;
			// This is negative because smaller Y is higher: the floor clamp treats Y greater than
			// BaseY as below the floor.
			jumpVelocity = -225 * KarateGame.PixelScale;

			Animation = new PixelEngine.PixAnimation(PixelEngine.PixGame.Instance.GetImage("HeroRun"), 12 * KarateGame.PixelScale, 12 * KarateGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0 });
			Animation.AddSequence("Walk", new int[] { 1, 2 }, 6, true);
			Animation.AddSequence("Run", new int[] { 1, 2 }, runAnimationSpeed, true);
			Animation.AddSequence("RunPunch", new int[] { 3, 4 }, runAnimationSpeed, true);
			Animation.AddSequence("Jump", new int[] { 1 });
			Animation.AddSequence("Die", new int[] { 5 });
			Animation.AddSequence("Slide", new int[] { 6 });
			Animation.AddSequence("SlideKick", new int[] { 7 });
			Animation.AddSequence("JumpKick", new int[] { 8 });

			SetCollisionGroup("KungFuPlayer");

			GenerateCollisionMaskFromImage(PixelEngine.PixGame.Instance.GetImage("HeroRunMask"));
			attackMask = new PixelEngine.PixMask(PixelEngine.PixGame.Instance.GetImage("HeroAttackMask"));
		}

		public override void Initialize()
		{
			base.Initialize();

			// Places the player PlayerXOffset (20 × PixelScale) right of the arcade screen's left
			// edge. AddedToGame calls Initialize, so each add puts the player back here.
			X = KarateGame.Instance.ArcadeScreenRectangle.X + PlayerXOffset;

			Reset();
		}

		public void Reset()
		{
			BaseY = KarateGame.Instance.FloorOffset - Animation.SpriteHeight;
			Y = BaseY;
			DX = 0;
			Depth = 0.6f;
			colliding = true;
			dead = false;
			ducking = false;
			jumping = false;
			Visible = true;

			Gravity = playerGravity;

			Animation.PlaySequence("Run");
		}

		public void StartRunning()
		{
			DX = RunSpeed;
			Animation.PlaySequence("Run");
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			Initialize();
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();
		}

		public override void Update(float secondsElapsed)
		{
			// The Y and DY from before the update are kept to undo a landing on an obstacle and to
			// detect a hard landing for the sound.
			float prevY = Y, prevDY = DY;

			base.Update(secondsElapsed);
			
			colliding = false;
			collideSeconds -= secondsElapsed;
			if (collideSeconds < 0)
				collideSeconds = 0;

			// Sinking below the floor snaps the player back to BaseY and opens a 0.02 s grounded
			// window, so jumps and ground moves still work just after contact.
			if (Y > BaseY)
			{
				Y = BaseY;
				DY = 0;
				colliding = true;
				collideSeconds = 0.02f;
			}

			jumpPressedSeconds -= secondsElapsed;
			if (jumpPressedSeconds < 0)
				jumpPressedSeconds = 0;

			if (!dead && enabled)
			{
				if (PixelEngine.PixGameBase.InputManager.WasPressed("ArcadeButton1")
					|| PixelEngine.PixGameBase.InputManager.WasPressed("MenuUp"))
				{
					jumpPressedSeconds = 0.1f;
				}

				// A slide bleeds speed at 6% of RunSpeed per second. From full speed it takes 0.1
				// / 0.06 ≈ 1.7 s to drop below 90%, at which point the player stands up.
				if (ducking)
				{
					DX -= RunSpeed * 0.06f * secondsElapsed;

					if (DX < RunSpeed * 0.9f)
					{
						ducking = false;
						Animation.PlaySequence("Run", Animation.CurrentPosition);
					}
				}
				else if (collideSeconds > 0)
				{
					// On the ground DX eases toward RunSpeed at 20% of RunSpeed per second and
					// snaps to it once within 0.01. After a slide ends at 90%, the climb back
					// takes 0.5 s.
					float targetDX = RunSpeed;

					if (Math.Abs(DX - targetDX) < 0.01f)
					{
						DX = targetDX;
					}
					else if (DX < targetDX)
					{
						DX += RunSpeed * 0.2f * secondsElapsed;
						if (DX > targetDX)
							DX = targetDX;
					}
					else if (DX > targetDX)
					{
						DX -= RunSpeed * 0.2f * secondsElapsed;
						if (DX < targetDX)
							DX = targetDX;
					}
				}

				if (ducking)
				{
					SlideBreakableObstacle sbo = Scene.CheckCollision(this, "SlideBreakableObstacle") as SlideBreakableObstacle;
					if (sbo != null)
					{
						sbo.Break();
						KarateGame.Instance.Score += 20;
					}
				}

				// Touching an obstacle either breaks it during an attack or counts as landing on
				// top. In the landing case Y returns to its earlier value and a 0.05 s grounded
				// window opens.
				PixelEngine.PixCollidableObject obs = Scene.CheckCollision(this, "Obstacle");
				if (obs != null)
				{
					if (hitting && obs is HitBreakableObstacle)
					{
						(obs as HitBreakableObstacle).Break();
						KarateGame.Instance.Score += 20;
					}
					else
					{
						DY = 0;
						Y = prevY;
						colliding = true;
						collideSeconds = 0.05f;
					}
				}

				if (hitDelaySeconds > 0)
				{
					hitDelaySeconds -= secondsElapsed;
					if (hitDelaySeconds < 0)
						hitDelaySeconds = 0;
				}

				if (hitting)
				{
					hitSeconds -= secondsElapsed;
					if (hitSeconds < 0)
						hitSeconds = 0;
					if (hitSeconds == 0)
					{
						if (ducking)
						{
							Animation.PlaySequence("Slide");
						}
						else
						{
							Animation.PlaySequence("Run", Animation.CurrentPosition);
						}
						hitting = false;
					}
				}

				// This second check follows that correction: any overlap that restoring Y did not
				// clear is fatal.
				obs = Scene.CheckCollision(this, "Obstacle");
				if (obs != null)
				{
					Die();
					return;
				}
				else if (PixelEngine.PixGameBase.InputManager.WasPressed("ArcadeButton2")
					&& hitDelaySeconds == 0)
				{
					// The attack pose depends on footing: grounded gives a slide kick or a run
					// punch, airborne gives a jump kick. The hit and the cooldown both last 0.25
					// s, and the mask is refreshed from the new frame.
					if (colliding)
					{
						if (ducking)
						{
							Animation.PlaySequence("SlideKick");
						}
						else
						{
							Animation.PlaySequence("RunPunch", Animation.CurrentPosition);
						}
					}
					else
					{
						Animation.PlaySequence("JumpKick");
					}
					PixelEngine.PixGame.Instance.PlaySound("KaratePunch");
					UpdateMaskFromAnimation();
					hitting = true;
					hitSeconds = 0.25f;
					hitDelaySeconds = 0.25f;
				}

				// An attack kills the enemy unless the enemy's weapon mask also touches the
				// player. In every other case the player dies and the enemy is told.
				KarateEnemy enemy = Scene.CheckCollision(this, "Enemy") as KarateEnemy;
				if (enemy != null)
				{
					if (hitting
						&& !enemy.CheckWeaponCollision(this))
					{
						enemy.Die();
						KarateGame.Instance.Score += 50;
					}
					else
					{
						Die();
						enemy.KilledPlayer();
						return;
					}
				}

				attackMask.MaskOffsetX = Mask.MaskOffsetX;
				attackMask.MaskOffsetY = Mask.MaskOffsetY;

				// Touching anything in the "Weapon" group removes that object and kills the
				// player.
				PixelEngine.PixCollidableObject weapon = Scene.CheckCollision(this, "Weapon");
				if (weapon != null)
				{
					PixelEngine.PixGame.Instance.RemoveObject(weapon);
					Die();
					return;
				}

				if (collideSeconds > 0)
				{
					if (colliding)
					{
						// A slide starts on a downward axis at full RunSpeed and continues down to
						// 90% of it. Releasing down, or slowing further, stands the player up.
						if (PixelEngine.PixGameBase.InputManager.GetAxis("MoveUpDown") < 0
							&& ((ducking && DX >= RunSpeed * 0.9f)
							|| DX >= RunSpeed))
						{
							if (!ducking)
							{
								Animation.PlaySequence("Slide");
								ducking = true;
								jumping = false;
							}
						}
						else
						{
							if (ducking)
							{
								if (hitSeconds == 0)
								{
									Animation.PlaySequence("Run", Animation.CurrentPosition);
								}
								ducking = false;
							}
						}
					}

					// A buffered press inside the grounded window starts a jump and cancels any
					// slide. A later landing with jumping set returns the animation to Run, unless
					// an attack is still playing.
					if (jumpPressedSeconds > 0)
					{
						jumpPressedSeconds = 0;
						DY = jumpVelocity;
						PixelEngine.PixGame.Instance.PlaySound("KarateJump");
						Animation.PlaySequence("Jump");
						jumping = true;
						ducking = false;
					}
					else if (jumping && colliding)
					{
						if (hitSeconds == 0)
						{
							Animation.PlaySequence("Run");
						}
						jumping = false;
					}
				}
			}

			// Plays the hard-landing sound when DY stopped this frame after a fall faster than 60
			// × PixelScale.
			if (DY == 0
				&& prevDY > KarateGame.PixelScale * 60)
			{
				PixelEngine.PixGame.Instance.PlaySound("KarateLand");
			}
		}

		public void Die()
		{
			DX = 0;
			PixelEngine.PixGame.Instance.PlaySound("KarateDie");
			Animation.PlaySequence("Die");
			dead = true;
			// Sets gravity again so the body keeps falling after death. The dead flag then blocks
			// all input in Update.
			Gravity = playerGravity;

			KarateGame.Instance.PlayerDie();
		}
	}
}
