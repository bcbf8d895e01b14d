/*
 * Pooled scenery tree that drops cherry petals and scrolls out of view to the left. Each
 * Initialize rerolls whether it stands in the foreground or background, and the IsForeground
 * setter turns that into a height and a depth. Each Update may emit one petal from one of four
 * flower spots. Once the tree is a full image width left of the camera it removes itself, and
 * RemovedFromGame hands it back to Pool for reuse.
 */
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class CherryTree : PixEntity
    {
		private bool isForeground;
        public bool IsForeground
        {
            get
            {
                return isForeground;
            }
            set
            {
                isForeground = value;
                if (isForeground)
                {
                    // The foreground tree sits 17 scaled pixels lower than the background one (+11
                    // against -6 relative to the floor line minus its height), with depth 0.25
                    // against 0.75.
                    Y = KarateGame.Instance.FloorOffset - Image.Height + KarateGame.PixelScale * 11;
                    Depth = 0.25f;
                }
                else
                {
                    Y = KarateGame.Instance.FloorOffset - Image.Height - KarateGame.PixelScale * 6;
                    Depth = 0.75f;
                }
            }
        }
		
        public CherryTree()
        {
            Image = PixGame.Instance.GetImage("CherryBlossom");
            Gravity = 0;
        }
        
        public override void Initialize()
        {
            base.Initialize();
            IsForeground = foregroundBucket.Choose();
        }
        
        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Pool.ReleaseObject(this);
        }
        
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (PixGame.Random.Next() < 0.02f)
            {
                
                Vector2 offset = flowerOffsets[flowerBucket.Choose()];
				// Petals are emitted at a depth just 0.001 below the tree's own, and each uses the
				// emitter name for the tree's layer.
				KarateGame.Instance.KarateParticleSystem.Emit(isForeground ? "PetalForeground" : "PetalBackground", X + offset.X * KarateGame.PixelScale, Y + offset.Y * KarateGame.PixelScale, Depth - 0.001f, new PixColor(224, 169, 192));
            }
            if (X < PixGame.Instance.CameraX - Image.Width)
            {
                PixGame.Instance.RemoveObject(this);
            }
        }
        
        static RandomBucket<bool> foregroundBucket = new RandomBucket<bool>().Add(true, 1).Add(false, 2);
        public static PixObjectPool<CherryTree> Pool = new PixObjectPool<CherryTree>(5);
        static Vector2[] flowerOffsets = new Vector2[] {
            new Vector2(2, 7),
            new Vector2(9, 10),
            new Vector2(12, 2),
            new Vector2(4, 3) };
        /// <summary>
        /// Four indices, each added with 2, one per entry of flowerOffsets; the two must stay the
        /// same length.
        /// </summary>
        static RandomBucket<int> flowerBucket = new RandomBucket<int>().Add(0, 2).Add(1, 2).Add(2, 2).Add(3, 2);
    }
}
