/*
 * Base spawn hooks: Initialize and PushNextSpawn do nothing, and Update spawns nothing and returns
 * null.
 */
using PixelEngine;

namespace Vacation
{
    public class SpawnCollection
    {
        public virtual void Initialize(StandardRoom room)
        {
        }
        
        public virtual PixCollidableObject Update()
        {
            return null;
        }
        
        public virtual void PushNextSpawn(int pos)
        {
        }
    }
}
