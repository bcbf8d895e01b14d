// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>One live particle (world coordinates of its scene).</summary>
    public class PixParticle
    {
        public float X, Y, DX, DY;
        public float Age, Lifetime;
        public float Depth;
        public PixColor Color;
        /// <summary>The sheet cell (image particle systems).</summary>
        public int Frame;
        /// <summary>A per-particle random phase in [0, 1) (used by drifting particles).</summary>
        public float Phase;
        /// <summary>True once it has come to rest on its floor.</summary>
        public bool Resting;
        public PixParticleType Type;
    }

    /// <summary>
    /// How particles of one kind live and move. The system ages particles and removes them after
    /// Duration + random(DurationRand) seconds, or when UpdateParticle returns false; with Fade the alpha
    /// falls to 0 over the lifetime. The base UpdateParticle moves a particle by its DX/DY.
    /// </summary>
    public class PixParticleType
    {
        public float Duration { get; set; }
        public float DurationRand { get; set; }
        public bool Fade { get; set; }

        public PixParticleType()
        {
            Duration = 1f;
        }

        /// <summary>Sets a new particle's velocity and frame (dx, dy are the emitter's extra velocity).</summary>
        public virtual void InitParticle(PixParticle particle, float dx, float dy)
        {
            particle.DX = dx;
            particle.DY = dy;
        }

        /// <summary>Moves the particle one step; false removes it.</summary>
        public virtual bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            return true;
        }
    }

    /// <summary>Launched at (DX, DY) + the emitter's velocity, each spread by ±VelocityRand, falling under
    /// Gravity and coming to rest on the floor line BaseY (if set).</summary>
    public class SimplePhysicsParticle : PixParticleType
    {
        public int[] Frames { get; set; }
        public float DX { get; set; }
        public float DY { get; set; }
        public float VelocityRand { get; set; }
        public float Gravity { get; set; }
        /// <summary>The particle floor (world Y); no floor when not set.</summary>
        public float BaseY { get; set; }

        public SimplePhysicsParticle()
        {
            BaseY = float.MaxValue;
        }

        public override void InitParticle(PixParticle particle, float dx, float dy)
        {
            PixRandom r = PixGameBase.Random;
            particle.DX = DX + dx + (r.Next() * 2f - 1f) * VelocityRand;
            particle.DY = DY + dy + (r.Next() * 2f - 1f) * VelocityRand;
            if (Frames != null && Frames.Length > 0) particle.Frame = Frames[r.Next(Frames.Length)];
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            if (particle.Resting) return true;
            particle.DY += Gravity * secondsElapsed;
            particle.X += particle.DX * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            if (particle.Y >= BaseY && particle.DY >= 0)
            {
                particle.Y = BaseY;
                particle.DX = 0;
                particle.DY = 0;
                particle.Resting = true;
            }
            return true;
        }
    }

    /// <summary>Drifts at (DriftDX, DriftDY), swaying sideways by up to DriftDelta px/s, until it lands on BaseY.</summary>
    public class DriftParticle : PixParticleType
    {
        public float DriftDX { get; set; }
        public float DriftDY { get; set; }
        public float DriftDelta { get; set; }
        public float BaseY { get; set; }

        public DriftParticle()
        {
            BaseY = float.MaxValue;
        }

        public override void InitParticle(PixParticle particle, float dx, float dy)
        {
            particle.DX = DriftDX + dx;
            particle.DY = DriftDY + dy;
        }

        public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
        {
            if (particle.Resting) return true;
            float sway = (float)Math.Sin((particle.Age * 2f + particle.Phase) * Math.PI * 2) * DriftDelta;
            particle.X += (particle.DX + sway) * secondsElapsed;
            particle.Y += particle.DY * secondsElapsed;
            if (particle.Y >= BaseY)
            {
                particle.Y = BaseY;
                particle.Resting = true;
            }
            return true;
        }
    }

    /// <summary>
    /// Particles drawn as cells of an image sheet. The owner drives it: SetScene, Update and Draw are called
    /// by hand; Draw draws into the set scene (or the current one) at each particle's depth.
    /// </summary>
    public class PixParticleSystem
    {
        private readonly Dictionary<string, PixParticleType> types = new Dictionary<string, PixParticleType>();
        protected readonly List<PixParticle> particles = new List<PixParticle>();
        protected PixImage image;
        protected int frameWidth, frameHeight;
        protected readonly int maxParticles;
        protected PixScene scene;

        public PixParticleSystem(PixImage image, int frameWidth, int frameHeight, int maxParticles)
        {
            this.image = image;
            this.frameWidth = Math.Max(1, frameWidth);
            this.frameHeight = Math.Max(1, frameHeight);
            this.maxParticles = maxParticles;
        }

        public int Count { get { return particles.Count; } }

        public void AddParticleType(string name, PixParticleType type)
        {
            types[name] = type;
        }

        public PixParticleType GetParticleType(string name)
        {
            PixParticleType t;
            return types.TryGetValue(name, out t) ? t : null;
        }

        public void SetScene(PixScene scene)
        {
            this.scene = scene;
        }

        public void Clear()
        {
            particles.Clear();
        }

        public void Emit(string type, float x, float y, float depth)
        {
            Emit(type, x, y, 0f, 0f, depth, PixColor.White);
        }

        public void Emit(string type, float x, float y, float depth, PixColor color)
        {
            Emit(type, x, y, 0f, 0f, depth, color);
        }

        /// <summary>Emits one particle at (x, y) with extra velocity (dx, dy). Ignored when full.</summary>
        public void Emit(string type, float x, float y, float dx, float dy, float depth, PixColor color)
        {
            PixParticleType t = GetParticleType(type);
            if (t == null) throw new KeyNotFoundException("PixelEngine: no particle type named '" + type + "'");
            if (particles.Count >= maxParticles) return;
            PixParticle p = new PixParticle
            {
                X = x,
                Y = y,
                Depth = depth,
                Color = color,
                Type = t,
                Phase = PixGameBase.Random.Next(),
                Lifetime = t.Duration + PixGameBase.Random.Next() * t.DurationRand,
            };
            t.InitParticle(p, dx, dy);
            particles.Add(p);
        }

        public void Update(float secondsElapsed)
        {
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                if (i >= particles.Count) continue;
                PixParticle p = particles[i];
                p.Age += secondsElapsed;
                if (p.Age >= p.Lifetime || !p.Type.UpdateParticle(p, secondsElapsed))
                    particles.Remove(p);
            }
        }

        public void Draw()
        {
            PixScene target = scene ?? (PixGame.Instance != null ? PixGame.Instance.Scene : null);
            if (target == null) return;
            foreach (PixParticle p in particles)
            {
                PixColor c = p.Color;
                if (p.Type.Fade && p.Lifetime > 0) c.A *= PixUtil.Clamp(1f - p.Age / p.Lifetime, 0f, 1f);
                DrawParticle(target, p, c);
            }
        }

        protected virtual void DrawParticle(PixScene target, PixParticle p, PixColor color)
        {
            if (image == null) return;
            int cols = Math.Max(1, image.Width / frameWidth);
            Rectangle src = new Rectangle((p.Frame % cols) * frameWidth, (p.Frame / cols) * frameHeight, frameWidth, frameHeight);
            target.DrawImage(image, p.X, p.Y, p.Depth, ref src, color, 1f);
        }
    }

    /// <summary>Square particles pixelScale pixels wide, coloured per particle.</summary>
    public class PixelParticleSystem : PixParticleSystem
    {
        private readonly int pixelScale;

        public PixelParticleSystem(int pixelScale, int maxParticles) : base(null, 1, 1, maxParticles)
        {
            this.pixelScale = Math.Max(1, pixelScale);
        }

        /// <summary>Shatters a sprite: one particle per solid mask pixel, every pixelScale pixels over
        /// width x height of the mask's current region, coloured from the image, at (x, y) + offset.</summary>
        public void EmitFromMask(string type, float x, float y, float depth, PixMask mask, int pixelScale, int width, int height)
        {
            EmitFromMask(type, x, y, 0f, 0f, depth, mask, pixelScale, width, height);
        }

        public void EmitFromMask(string type, float x, float y, float dx, float dy, float depth, PixMask mask, int pixelScale, int width, int height)
        {
            if (mask == null) return;
            int step = Math.Max(1, pixelScale);
            for (int py = 0; py < height; py += step)
            {
                for (int px = 0; px < width; px += step)
                {
                    int tx = mask.MaskOffsetX + px, ty = mask.MaskOffsetY + py;
                    if (!mask.IsSolid(tx, ty)) continue;
                    Color c = mask.Image.GetPixel(tx, ty);
                    Emit(type, x + px, y + py, dx, dy, depth, new PixColor(c.R / 255f, c.G / 255f, c.B / 255f, 1f));
                }
            }
        }

        protected override void DrawParticle(PixScene target, PixParticle p, PixColor color)
        {
            PixImage white = PixGame.Instance.SingleWhitePixelImage;
            Rectangle src = new Rectangle(0, 0, pixelScale, pixelScale);
            target.DrawImage(white, p.X, p.Y, p.Depth, ref src, color, 1f);
        }
    }
}
