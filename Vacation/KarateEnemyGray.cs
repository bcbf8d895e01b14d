/*
 * Defines an enemy with 12 × 12 frames, scaled by PixelScale, that idles on a looping two-frame
 * stand. It switches to an alert frame when it wakes at 75 × PixelScale range. It joins the
 * "Enemy" collision group and goes back to its own pool when removed.
 */
namespace Vacation
{
	public class KarateEnemyGray : KarateEnemy
	{
		public KarateEnemyGray()
		{
			Animation = new PixelEngine.PixAnimation(PixelEngine.PixGame.Instance.GetImage("EnemyGray"), 12 * KarateGame.PixelScale, 12 * KarateGame.PixelScale);
			Animation.AddSequence("Stand", new int[] { 0, 1 }, 1.2f, true);
			Animation.AddSequence("Alert", new int[] { 5 });
			Animation.AddSequence("Die", new int[] { 4 });

			SetCollisionGroup("Enemy");

			GenerateCollisionMaskFromAnimation();
		}

		public static PixelEngine.PixObjectPool<KarateEnemyGray> Pool = new PixelEngine.PixObjectPool<KarateEnemyGray>(5);

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			Pool.ReleaseObject(this);
		}

		public override void Initialize()
		{
			base.Initialize();

			Animation.PlaySequence("Stand");
			Y = KarateGame.Instance.FloorOffset - Animation.SpriteHeight;
			Gravity = 0;

			// This is set after base Initialize, so it replaces the 200 × PixelScale default.
			activateDistance = 75 * KarateGame.PixelScale;
		}

		public override void Update(float secondsElapsed)
		{
			base.Update(secondsElapsed);
		}

		protected override void Activate()
		{
			base.Activate();

			Animation.PlaySequence("Alert");
		}
	}
}
