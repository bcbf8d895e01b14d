/*
 * Defines a table whose item comes, with equal weight, from the Flowers pool or the Oranges pool.
 * The table returns itself to its own pool through ReleaseToPool.
 */
using PixelEngine;

namespace Vacation
{
	public class TableFlowers : Table
	{
		public static PixelEngine.PixObjectPool<TableFlowers> Pool = new PixelEngine.PixObjectPool<TableFlowers>(4);
		private static PixelEngine.RandomBucket<IPixObjectPool> breakablePool = new PixelEngine.RandomBucket<IPixObjectPool>()
			.Add(Flowers.Pool, 1).Add(Oranges.Pool, 1);

		protected override SlideBreakableObstacle GetBreakable()
		{
			return breakablePool.Choose().ObtainPixObject() as SlideBreakableObstacle;
		}

		protected override void ReleaseToPool()
		{
			Pool.ReleasePixObject(this);
		}
	}
}
