// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>The engine's colour: a value type with 0-1 float channels.</summary>
    public struct PixColor
    {
        public float R, G, B, A;

        public PixColor(int r, int g, int b)
        {
            R = r / 255f; G = g / 255f; B = b / 255f; A = 1f;
        }

        public PixColor(float r, float g, float b)
        {
            R = r; G = g; B = b; A = 1f;
        }

        public PixColor(float r, float g, float b, float a)
        {
            R = r; G = g; B = b; A = a;
        }

        public static PixColor White { get { return new PixColor(1f, 1f, 1f, 1f); } }
        public static PixColor Black { get { return new PixColor(0f, 0f, 0f, 1f); } }
        public static PixColor Red { get { return new PixColor(1f, 0f, 0f, 1f); } }
        public static PixColor Green { get { return new PixColor(0f, 1f, 0f, 1f); } }
        public static PixColor Yellow { get { return new PixColor(1f, 1f, 0f, 1f); } }

        /// <summary>Scales every channel, alpha included (so <c>Color *= 0.9f</c> dims and fades).</summary>
        public static PixColor operator *(PixColor c, float f)
        {
            return new PixColor(c.R * f, c.G * f, c.B * f, c.A * f);
        }

        /// <summary>Non-premultiplied XNA colour (the engine draws with NonPremultiplied blending).</summary>
        public Color ToColor()
        {
            return new Color(Clamp01(R), Clamp01(G), Clamp01(B), Clamp01(A));
        }

        private static float Clamp01(float v)
        {
            return v < 0 ? 0 : (v > 1 ? 1 : v);
        }

        public override string ToString()
        {
            return string.Format("PixColor({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", R, G, B, A);
        }
    }

    /// <summary>The engine's random source (the value of PixGameBase.Random). Next() is a float in [0,1).</summary>
    public class PixRandom
    {
        private readonly Random random = new Random();

        /// <summary>A float in [0, 1).</summary>
        public float Next()
        {
            float f = (float)random.NextDouble();
            return f >= 1f ? 0.99999994f : f;
        }

        /// <summary>An int in [0, max) ("Random.Next(20) gives 0 to 19"); 0 when max is 0 or less.</summary>
        public int Next(int max)
        {
            return max <= 0 ? 0 : random.Next(max);
        }

        public double NextDouble()
        {
            return random.NextDouble();
        }
    }

    public static class PixUtil
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// Maps a game content path ("Textures\\Scale7\\X.png", backslashes allowed) to a file path:
        /// backslashes become '/', and relative paths are resolved against AppContext.BaseDirectory.
        /// </summary>
        public static string ContentPath(string path)
        {
            if (path == null) throw new ArgumentNullException("path");
            string p = path.Replace('\\', '/');
            if (Path.IsPathRooted(p)) return p;
            return Path.Combine(AppContext.BaseDirectory, p);
        }
    }

    public enum EasingFunction
    {
        Linear,
        Quadratic,
        Cubic,
    }

    public static class Easing
    {
        /// <summary>Ease in and out over t in [0,1], returning a value in [0,1].</summary>
        public static float EaseInOut(float t, EasingFunction function)
        {
            t = PixUtil.Clamp(t, 0f, 1f);
            switch (function)
            {
                case EasingFunction.Quadratic:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case EasingFunction.Cubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default:
                    return t;
            }
        }
    }

    /// <summary>
    /// A weighted bag drawn without replacement: an item added with weight n has n tickets. Choose
    /// takes one ticket out; an empty bag refills itself with every ticket, and Reset refills it early.
    /// </summary>
    public class RandomBucket<T>
    {
        private readonly List<T> tickets = new List<T>();
        private readonly List<T> remaining = new List<T>();
        private readonly PixRandom random;

        public RandomBucket()
        {
        }

        public RandomBucket(PixRandom random)
        {
            this.random = random;
        }

        private PixRandom Rng { get { return random ?? PixGameBase.Random; } }

        public RandomBucket<T> Add(T item)
        {
            return Add(item, 1);
        }

        public RandomBucket<T> Add(T item, int weight)
        {
            for (int i = 0; i < weight; i++)
            {
                tickets.Add(item);
                remaining.Add(item);
            }
            return this;
        }

        /// <summary>Draws one ticket; refills first when the bag is empty. default(T) for a bag with no items.</summary>
        public T Choose()
        {
            if (remaining.Count == 0) Reset();
            if (remaining.Count == 0) return default(T);
            int i = Rng.Next(remaining.Count);
            T item = remaining[i];
            remaining.RemoveAt(i);
            return item;
        }

        /// <summary>The number of draws left before the bag refills.</summary>
        public int ChooseCount()
        {
            return remaining.Count;
        }

        public void Reset()
        {
            remaining.Clear();
            remaining.AddRange(tickets);
        }
    }
}
