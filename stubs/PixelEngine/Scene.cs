// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    /// <summary>
    /// A set of objects with a camera (screen = world - camera) and optional scissor. Objects are updated
    /// in the order added and drawn sorted by depth (smaller depth in front). Collision groups keep their
    /// members ordered by CollisionPriority (higher first, then in order added).
    /// </summary>
    public class PixScene
    {
        private readonly List<PixObject> objects = new List<PixObject>();
        private readonly Dictionary<string, List<PixCollidableObject>> groups = new Dictionary<string, List<PixCollidableObject>>();

        public PixScene()
        {
        }

        public float CameraX { get; set; }
        public float CameraY { get; set; }
        /// <summary>Horizontal camera drift in px/s, applied each Update.</summary>
        public float CameraDX { get; set; }

        /// <summary>Screen-space clip rectangle, used while ScissorEnabled is set.</summary>
        public Rectangle ScissorRectangle { get; set; }
        public bool ScissorEnabled { get; set; }

        /// <summary>The visible world area.</summary>
        public Rectangle CameraRectangle
        {
            get
            {
                PixGame g = PixGame.Instance;
                int w = g != null ? g.ScreenWidth : 0, h = g != null ? g.ScreenHeight : 0;
                return new Rectangle((int)Math.Floor(CameraX), (int)Math.Floor(CameraY), w, h);
            }
        }

        /// <summary>The objects in the scene, in the order added (a copy).</summary>
        public IList<PixObject> Objects { get { return objects.ToArray(); } }

        public bool Contains(PixObject o)
        {
            return o != null && o.containingScene == this;
        }

        /// <summary>Adds an object (ignored when it is already here; moved when it is in another scene):
        /// SetScene, then AddedToGame.</summary>
        public void AddObject(PixObject o)
        {
            if (o == null || o.containingScene == this) return;
            if (o.containingScene != null) o.containingScene.RemoveObject(o);
            objects.Add(o);
            o.containingScene = this;
            PixCollidableObject c = o as PixCollidableObject;
            if (c != null) AddToGroup(c);
            PixDrawable d = o as PixDrawable;
            if (d != null) d.SetScene(this);
            o.AddedToGame();
        }

        /// <summary>Removes an object at once (ignored when it isn't here), then RemovedFromGame.</summary>
        public void RemoveObject(PixObject o)
        {
            if (o == null || o.containingScene != this) return;
            objects.Remove(o);
            PixCollidableObject c = o as PixCollidableObject;
            if (c != null) RemoveFromGroup(c);
            o.containingScene = null;
            o.RemovedFromGame();
        }

        /// <summary>Removes every object, firing RemovedFromGame on each.</summary>
        public void RemoveAllObjects()
        {
            foreach (PixObject o in objects.ToArray())
                RemoveObject(o);
        }

        internal void AddToGroup(PixCollidableObject c)
        {
            if (c.CollisionGroup == null) return;
            List<PixCollidableObject> list;
            if (!groups.TryGetValue(c.CollisionGroup, out list))
            {
                list = new List<PixCollidableObject>();
                groups[c.CollisionGroup] = list;
            }
            int i = list.Count;
            while (i > 0 && list[i - 1].CollisionPriority < c.CollisionPriority) i--;
            list.Insert(i, c);
        }

        internal void RemoveFromGroup(PixCollidableObject c)
        {
            if (c.CollisionGroup == null) return;
            List<PixCollidableObject> list;
            if (groups.TryGetValue(c.CollisionGroup, out list)) list.Remove(c);
        }

        /// <summary>The entities of a collision group (a copy, so callers may remove while iterating).</summary>
        public IEnumerable<PixEntity> GetCollisionGroup(string group)
        {
            List<PixCollidableObject> list;
            if (group == null || !groups.TryGetValue(group, out list)) return new PixEntity[0];
            return list.OfType<PixEntity>().ToArray();
        }

        /// <summary>The first enabled object of the group (in priority order) other than self that overlaps
        /// self, pixel-perfect where masks exist; null when none does.</summary>
        public PixCollidableObject CheckCollision(PixCollidableObject self, string group)
        {
            List<PixCollidableObject> list;
            if (self == null || group == null || !groups.TryGetValue(group, out list)) return null;
            foreach (PixCollidableObject other in list.ToArray())
            {
                if (other == self || !other.CollisionEnabled || other.containingScene != this) continue;
                if (PixelCollision.Overlap(self, self.Mask, other, other.Mask)) return other;
            }
            return null;
        }

        /// <summary>The enabled entity of the group nearest to from (centre to centre) within maxDistance, or null.</summary>
        public PixEntity FindClosest(PixEntity from, string group, float maxDistance)
        {
            if (from == null) return null;
            PixEntity best = null;
            float bestDistance = maxDistance;
            foreach (PixEntity e in GetCollisionGroup(group))
            {
                if (e == from || !e.CollisionEnabled) continue;
                float dx = e.MidX - from.MidX, dy = e.MidY - from.MidY;
                float d = (float)Math.Sqrt(dx * dx + dy * dy);
                if (d <= bestDistance)
                {
                    bestDistance = d;
                    best = e;
                }
            }
            return best;
        }

        /// <summary>Moves the camera by its drift and updates every object (objects removed during the
        /// update are skipped; objects added during it update from the next tick).</summary>
        public virtual void Update(float secondsElapsed)
        {
            CameraX += CameraDX * secondsElapsed;
            foreach (PixObject o in objects.ToArray())
            {
                if (o.containingScene != this) continue;
                o.Update(secondsElapsed);
            }
        }

        /// <summary>Draws every visible drawable (the engine sorts by depth when the frame is presented).</summary>
        public virtual void Draw()
        {
            PixGame.Instance.BeginSceneDraw(this);
            foreach (PixObject o in objects.ToArray())
            {
                PixDrawable d = o as PixDrawable;
                if (d == null || !d.Visible || d.containingScene != this) continue;
                d.Draw();
            }
        }

        // ---- drawing (world coordinates unless Absolute) ----

        public void DrawImage(PixImage img, float x, float y, float depth)
        {
            if (img == null) return;
            Rectangle src = new Rectangle(0, 0, img.Width, img.Height);
            DrawImage(img, x, y, depth, ref src, PixColor.White, 1f);
        }

        public void DrawImage(PixImage img, float x, float y, float depth, ref Rectangle src)
        {
            DrawImage(img, x, y, depth, ref src, PixColor.White, 1f);
        }

        public void DrawImage(PixImage img, float x, float y, float depth, ref Rectangle src, PixColor color)
        {
            DrawImage(img, x, y, depth, ref src, color, 1f);
        }

        public void DrawImage(PixImage img, float x, float y, float depth, ref Rectangle src, PixColor color, float scale)
        {
            if (img == null) return;
            PixGame.Instance.AddSceneDraw(this, img, WorldToScreenX(x), WorldToScreenY(y), src, color, scale, scale, depth);
        }

        public void DrawImageAbsolute(PixImage img, float x, float y, float depth, PixColor color, float scale)
        {
            if (img == null) return;
            Rectangle src = new Rectangle(0, 0, img.Width, img.Height);
            PixGame.Instance.AddSceneDraw(this, img, x, y, src, color, scale, scale, depth);
        }

        public void DrawImageAbsolute(PixImage img, float x, float y, float depth, ref Rectangle src, PixColor color, float scale)
        {
            if (img == null) return;
            PixGame.Instance.AddSceneDraw(this, img, x, y, src, color, scale, scale, depth);
        }

        /// <summary>Draws a source region stretched to w x h pixels (world space, or screen when absolute).</summary>
        public void DrawImageStretched(PixImage img, float x, float y, float w, float h, float depth, Rectangle src, PixColor color, bool absolute)
        {
            if (img == null || src.Width <= 0 || src.Height <= 0) return;
            float sx = absolute ? x : WorldToScreenX(x), sy = absolute ? y : WorldToScreenY(y);
            PixGame.Instance.AddSceneDraw(this, img, sx, sy, src, color, w / src.Width, h / src.Height, depth);
        }

        /// <summary>Screen position of a world X: whole pixels, so objects and camera step together.</summary>
        public float WorldToScreenX(float x)
        {
            return (float)(Math.Floor(x) - Math.Floor(CameraX));
        }

        public float WorldToScreenY(float y)
        {
            return (float)(Math.Floor(y) - Math.Floor(CameraY));
        }
    }

    /// <summary>The scene type the game constructs (pixel-snapped drawing, as PixScene).</summary>
    public class PixPixelScene : PixScene
    {
        public PixPixelScene()
        {
        }
    }
}
