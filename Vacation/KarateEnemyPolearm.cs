/*
 * Defines a polearm enemy that thrusts high or low when it wakes. Its weapon mask is checked apart
 * from its body, and the weapon beats the player's attack. The side it blocks follows the thrust:
 * a high thrust blocks high and a low thrust blocks low. Before 1000 meters, and always in the
 * easy subclass, it thrusts only high; otherwise a shared bucket picks either side with equal
 * weight.
 */
using PixelEngine;

namespace Vacation
{
	public class KarateEnemyPolearm : KarateEnemy
	{
		public static PixelEngine.PixObjectPool<KarateEnemyPolearm> Pool = new PixelEngine.PixObjectPool<KarateEnemyPolearm>(4);

		private static PixelEngine.RandomBucket<bool> thrustBucket = new PixelEngine.RandomBucket<bool>()
			.Add(true, 1).Add(false, 1);

		private bool thrustingHigh;
		public bool ThrustingHigh
		{
			get { return thrustingHigh; }
		}

		public override bool BlocksHigh
		{
			get { return thrustingHigh; }
		}

		public override bool BlocksLow
		{
			get { return !thrustingHigh; }
		}

		private PixelEngine.PixMask weaponMask;
		protected bool upperThrustOnly = false;

		public KarateEnemyPolearm()
		{
			Animation = new PixelEngine.PixAnimation(PixGame.Instance.GetImage("EnemyPolearm"),
				16 * KarateGame.PixelScale, 16 * KarateGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 1.8f, true);
			Animation.AddSequence("ThrustLow", new int[] { 2 });
			Animation.AddSequence("ThrustHigh", new int[] { 3 });
			Animation.AddSequence("Die", new int[] { 4 });

			SetCollisionGroup("Enemy");

			GenerateCollisionMaskFromAnimation();

			Y = KarateGame.Instance.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;

			weaponMask = new PixelEngine.PixMask(PixGame.Instance.GetImage("PolearmMask"));
		}

		public override void AddedToGame()
		{
			base.AddedToGame();

			// Each add resets the pose flag, so a pooled instance blocks high, like the base
			// enemy, until it wakes.
			thrustingHigh = true;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			// A subclass with its own pool (KarateEnemyPolearmEasy) goes back to that pool alone.
			if (GetType() == typeof(KarateEnemyPolearm))
				Pool.ReleaseObject(this);
		}

		public override void Initialize()
		{
			base.Initialize();

			Animation.PlaySequence("Stand");
			// This is evaluated at each Initialize, so the distance reached when the enemy spawns
			// decides whether low thrusts are allowed.
			upperThrustOnly = KarateGame.Instance.Meters < 1000;

			activateDistance = 100 * KarateGame.PixelScale;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
		}

		protected override void Activate()
		{
			base.Activate();

			// Shifts the sprite 3 × PixelScale to the left, toward the oncoming player, as the
			// thrust starts.
			X -= 3 * KarateGame.PixelScale;

			if (upperThrustOnly)
				thrustingHigh = true;
			else
				thrustingHigh = thrustBucket.Choose();

			if (thrustingHigh)
			{
				Animation.PlaySequence("ThrustHigh");
				weaponMask.MaskOffsetX = Animation.SpriteWidth;
			}
			else
			{
				Animation.PlaySequence("ThrustLow");
				weaponMask.MaskOffsetX = 0;
			}

			weaponMask.MaskOffsetX = Animation.SpriteSubRectangle.X
				+ weaponMask.Image.XOffset;
			weaponMask.MaskOffsetY = Animation.SpriteSubRectangle.Y
				+ weaponMask.Image.YOffset;
		}

		public override bool CheckWeaponCollision(PixEntity entity)
		{
			// Runs a pixel test of the weapon mask against the other entity's mask. The player
			// treats true as its attack being beaten.
			return PixelEngine.PixelCollision.CheckCollision(this,
				weaponMask, entity, entity.Mask);
		}

		public override void KilledPlayer()
		{
		}
	}
}
