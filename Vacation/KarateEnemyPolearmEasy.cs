/*
 * Defines a polearm enemy that always thrusts high, which is forced after base Initialize. It goes
 * back only to its own pool, which hides the base pool.
 */
using PixelEngine;

namespace Vacation
{
	public class KarateEnemyPolearmEasy : KarateEnemyPolearm
	{
		public new static PixelEngine.PixObjectPool<KarateEnemyPolearmEasy> Pool = new PixelEngine.PixObjectPool<KarateEnemyPolearmEasy>(4);

		public override void Initialize()
		{
			base.Initialize();

			upperThrustOnly = true;
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			Pool.ReleaseObject(this);
		}
	}
}
