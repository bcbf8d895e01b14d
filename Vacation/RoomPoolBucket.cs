/*
 * Re-declares Add to return RoomPoolBucket so chained Adds keep this type.
 */
using PixelEngine;

namespace Vacation
{
    public class RoomPoolBucket : RandomBucket<IPixObjectPool>
    {
        public new RoomPoolBucket Add(IPixObjectPool pool, int weight)
        {
            base.Add(pool, weight);
            return this;
        }
    }
}
