/*
 * Defines a slide-breakable obstacle shown with the "KarateFlowers" image, which goes back to its
 * own pool whenever it leaves the game.
 */
using PixelEngine;

namespace Vacation
{
	public class Flowers : SlideBreakableObstacle
	{
		public static PixelEngine.PixObjectPool<Flowers> Pool = new PixelEngine.PixObjectPool<Flowers>(3);

		public Flowers()
			: base("KarateFlowers")
		{
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			Pool.ReleaseObject(this);
		}
	}
}
