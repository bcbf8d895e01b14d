/*
 * Spawns objects from a weighted set of pools at spaced X positions within a room's spawn range.
 * Initialize sets the first position, and each Update spawns at most one object at that position,
 * then advances by a base step plus a random share of the variance.
 */
using System;
using PixelEngine;

namespace Vacation
{
    public class RandomSpawnCollection : SpawnCollection
	{
        private int spawnDeltaBase;
        private int spawnDeltaVariance;
        private int nextSpawn;
        private int maxSpawn;
        private RandomBucket<IPixObjectPool> spawnPools;
        
        public RandomBucket<IPixObjectPool> SpawnPools { get { return spawnPools; } set { spawnPools = value; } }
        public virtual int SpawnDeltaBase { get { return spawnDeltaBase; } set { spawnDeltaBase = value; } }
        public virtual int SpawnDeltaVariance { get { return spawnDeltaVariance; } set { spawnDeltaVariance = value; } }
        public int MaxSpawn { get { return maxSpawn; } set { maxSpawn = value; } }
        public int NextSpawn { get { return nextSpawn; } set { nextSpawn = value; } }
        
        public override void Initialize(StandardRoom room)
        {
            base.Initialize(room);
            // With StartSpawn 400, base 200, variance 100 and a draw of 0.5, the first spawn is
            // 400 + 100 + 50 = 550; the one after it is 550 + 200 + 50 = 800.
            nextSpawn = room.StartSpawn + SpawnDeltaBase / 2 + (int)(PixGame.Random.Next() * SpawnDeltaVariance);
            maxSpawn = room.EndSpawn;
        }
        
        public override PixCollidableObject Update()
        {
            // Check the instantiation
            if (KarateGame.Instance.Scene.CameraX + PixGame.Instance.ScreenWidth >= nextSpawn && KarateGame.Instance.Scene.CameraX + PixGame.Instance.ScreenWidth < maxSpawn)
            {
                PixCollidableObject spawned = Spawn();
                spawned.X = nextSpawn;
                nextSpawn += SpawnDeltaBase + (int)(PixGame.Random.Next() * SpawnDeltaVariance);
                return spawned;
            }
            return null;
        }
        
        public override void PushNextSpawn(int pos)
        {
            // Only moves forward, so StandardRoom can keep a spawn from landing on the previous
            // entity.
            if (pos > nextSpawn) nextSpawn = pos;
        }
        
        private PixCollidableObject Spawn()
        {
            return spawnPools.Choose().ObtainPixObject() as PixCollidableObject;
        }
    }
}
