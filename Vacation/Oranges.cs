/*
 * Defines a slide-breakable obstacle using the "Oranges" image, which goes back to its own pool
 * whenever it leaves the game.
 */
using PixelEngine;

namespace Vacation
{
	public class Oranges : SlideBreakableObstacle
	{
		public static PixelEngine.PixObjectPool<Oranges> Pool = new PixelEngine.PixObjectPool<Oranges>(3);

		public Oranges()
			: base("Oranges")
		{
		}

		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			Pool.ReleaseObject(this);
		}
	}
}
