/*
 * Room that runs a list of spawn collections over a spawn range derived from its backdrops. While
 * the room is active, each Update lets every collection spawn at most one entity and adds it to
 * the game. It then pushes later spawn positions past that entity's right edge. Entities that are
 * IRoomObject are also chained into one list, shared across all rooms through the static
 * lastObject.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class StandardRoom : KarateRoom
    {
        float minSpawnPos = 0;
        List<SpawnCollection> spawnCollections = new List<SpawnCollection>();
        int startSpawn;
        int endSpawn;
        static IRoomObject lastObject = null;
        
        public List<SpawnCollection> SpawnCollections { get { return spawnCollections; } set { spawnCollections = value; } }
        public int StartSpawn { get { return startSpawn; } set { startSpawn = value; } }
        public int EndSpawn { get { return endSpawn; } set { endSpawn = value; } }
        
        public StandardRoom()
        {
        }
        
        public override void Initialize()
        {
            base.Initialize();
            startSpawn = startX + KarateGame.PixelScale * 100;
            // A start image replaces the 100-pixel default outright, and a front image only widens
            // it: startX 1000 with widths 300 and 450 gives 1450.
            if (BackdropStartImage != null) startSpawn = startX + BackdropStartImage.Width;
            if (BackdropStartFrontImage != null) startSpawn = Math.Max(startSpawn, startX + BackdropStartFrontImage.Width);
            int endSpawnCut = 0;
            if (BackdropEndImage != null) endSpawnCut = BackdropEndImage.Width;
            if (BackdropEndFrontImage != null) endSpawnCut = Math.Max(endSpawnCut, BackdropEndFrontImage.Width);
            // The end is cut back by the wider end image, so spawning stops where the end
            // backdrops begin.
            endSpawn = startX + width - endSpawnCut;
            foreach (SpawnCollection col in spawnCollections)
            {
                col.Initialize(this);
            }
            // lastObject is not reset here, so the chain continues from the previous room.
            minSpawnPos = 0;
        }
        
        public override void Update()
        {
            base.Update();
            if (!active) return;
            PixEntity entity;
            foreach (SpawnCollection col in spawnCollections)
            {
                col.PushNextSpawn((int)minSpawnPos);
                entity = col.Update() as PixEntity;
                if (entity != null)
                {
                    if (entity is IRoomObject) {
                        ((IRoomObject)entity).SetRoom(this);
                        ((IRoomObject)entity).NextObject = null;
                        ((IRoomObject)entity).PreviousObject = lastObject;
                        if (lastObject != null) lastObject.NextObject = entity as IRoomObject;
                        lastObject = entity as IRoomObject;
                    }
                    PixGame.Instance.AddObject(entity);
                    minSpawnPos = entity.X + entity.Width;
                }
            }
        }
    }
}
