/*
 * Builds an endless run of rooms as alternating interior and courtyard segments. The constructor
 * makes fixed start and end rooms for each kind plus a random bucket of middle-room layouts, each
 * middle room spawning enemies and props through an IncreasingDifficultySpawnCollection.
 * AddSegment appends one whole segment through KarateRoom.AddRoom and then flips the flag, so
 * consecutive calls alternate kinds. The same room objects are added again on every call rather
 * than new ones being built.
 */
using System;
using System.Collections.Generic;
using PixelEngine;

namespace Vacation
{
    public class InfiniteRoomSetup
    {
        /// <summary>
        /// These two constants together set how many middle rooms an interior segment gets.
        /// </summary>
        const int interiorSizeBase = 1;
        const int interiorSizeDelta = 2;
        /// <summary>
        /// Starts true, so the first AddSegment call lays down an interior segment.
        /// </summary>
        bool interior = true;
        KarateRoom interiorStart;
        KarateRoom interiorEnd;
        /// <summary>
        /// Holds the two interior middle-room layouts, each added with weight 1.
        /// </summary>
        RandomBucket<KarateRoom> interiorBucket;
        KarateRoom courtyardStart;
        KarateRoom courtyardEnd;
        RandomBucket<KarateRoom> courtyardBucket;
        
        public InfiniteRoomSetup()
        {
            // Start and end rooms have no spawn collections, which leaves a clear stretch at each
            // edge of an interior.
            interiorStart = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = KarateGame.PixelScale * 96 * 2
            };
            // Interior start and end rooms are 96 * 2 * PixelScale wide, twice the width of the
            // courtyard start and end rooms.
            interiorEnd = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                Width = KarateGame.PixelScale * 96 * 2
            };
            // Both buckets draw from the shared PixGame.Random.
            interiorBucket = new RandomBucket<KarateRoom>(PixGame.Random);
            // Within this pool set, the gray enemy and the table flowers have weight 2, and each
            // other pool has weight 1.
            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>() {
                    new IncreasingDifficultySpawnCollection() {
                        // Through IncreasingDifficultySpawnCollection these values are scaled on
                        // read. At 0 m the gap reads as 100 base plus up to 50 variance, times
                        // PixelScale. From 2000 m on it reads as 40 plus 20, times PixelScale, so
                        // spawns come closer together.
                        SpawnDeltaBase = KarateGame.PixelScale * 100,
                        SpawnDeltaVariance = KarateGame.PixelScale * 50,
                        SpawnPools = new RoomPoolBucket()
                            .Add(KarateEnemyGray.Pool, 2)
                            .Add(KarateEnemyPolearm.Pool, 1)
                            .Add(LargeJarCracked.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                            .Add(TableFlowers.Pool, 2)
                    }
                }
            }, 1);
            // Same layout as the first interior room, except it uses UnbreakableCrate where the
            // first uses BreakableCrate.
            interiorBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("Backdrop"),
                SpawnCollections = new List<SpawnCollection>() {
                    new IncreasingDifficultySpawnCollection() {
                        SpawnDeltaBase = KarateGame.PixelScale * 100,
                        SpawnDeltaVariance = KarateGame.PixelScale * 50,
                        SpawnPools = new RoomPoolBucket()
                            .Add(KarateEnemyGray.Pool, 2)
                            .Add(KarateEnemyPolearm.Pool, 1)
                            .Add(LargeJarCracked.Pool, 1)
                            .Add(UnbreakableCrate.Pool, 1)
                            .Add(TableFlowers.Pool, 2)
                    }
                }
            }, 1);
            
            // The start and end images sit at the room edges, joining the courtyard to the
            // interior on each side.
            courtyardStart = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropStartImage = PixGame.Instance.GetImage("BackdropInteriorEnd"),
                Width = KarateGame.PixelScale * 96
            };
            // Only the end room sets BackdropEndImage, and only the start room sets
            // BackdropStartImage.
            courtyardEnd = new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                Width = KarateGame.PixelScale * 96
            };
            // Holds the two courtyard layouts, each with weight 1.
            courtyardBucket = new RandomBucket<KarateRoom>(PixGame.Random);
            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>() {
                    new IncreasingDifficultySpawnCollection() {
                        SpawnDeltaBase = KarateGame.PixelScale * 100,
                        SpawnDeltaVariance = KarateGame.PixelScale * 50,
                        SpawnPools = new RoomPoolBucket()
                            .Add(CherryTree.Pool, 1)
                            .Add(BreakableCrate.Pool, 1)
                            .Add(KarateEnemyGray.Pool, 2)
                    }
                }
            }, 1);
            // Differs from the first courtyard layout only by adding the OxCart pool.
            courtyardBucket.Add(new StandardRoom()
            {
                BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                SpawnCollections = new List<SpawnCollection>() {
                    new IncreasingDifficultySpawnCollection() {
                        SpawnDeltaBase = KarateGame.PixelScale * 100,
                        SpawnDeltaVariance = KarateGame.PixelScale * 50,
                        SpawnPools = new RoomPoolBucket()
                            .Add(CherryTree.Pool, 1)
                            .Add(OxCart.Pool, 1)
							.Add(BreakableCrate.Pool, 1)
                            .Add(KarateEnemyGray.Pool, 2)
                    }
                }
            }, 1);
        }
        
        /// <summary>
        /// Each call appends exactly one segment: two to four rooms for an interior, three for a
        /// courtyard.
        /// </summary>
        public void AddSegment()
        {
            if (interior)
            {
                // Next(2) gives 0 or 1, so an interior segment holds one or two middle rooms
                // between start and end.
                int middleRoomCount = interiorSizeBase + PixGame.Random.Next(interiorSizeDelta);
                // The same start, middle and end room objects are added again each time; AddRoom
                // re-runs Initialize with the new StartX, resetting their state.
                KarateRoom.AddRoom(interiorStart);
                // Refills the bucket when fewer rooms remain than this segment needs, so the loop
                // can choose enough.
                if (interiorBucket.ChooseCount() < middleRoomCount) interiorBucket.Reset();
                for (int i = 0; i < middleRoomCount; i ++)
                {
                    // Each Choose call takes one layout from the bucket; the Reset check above
                    // runs before the loop starts.
                    KarateRoom.AddRoom(interiorBucket.Choose());
                }
                KarateRoom.AddRoom(interiorEnd);
            }
            else
            {
                // A courtyard segment is always three rooms: start, one random middle room, end.
                KarateRoom.AddRoom(courtyardStart);
                // Unlike the interior branch, this branch never checks ChooseCount or calls Reset
                // before choosing.
                KarateRoom.AddRoom(courtyardBucket.Choose());
                KarateRoom.AddRoom(courtyardEnd);
            }
            // Interior and courtyard segments alternate on every call.
            interior = !interior;
        }
    }
}
