// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;

namespace PixelEngine
{
    public interface IPixObjectPool
    {
        PixObject ObtainPixObject();
        void ReleasePixObject(PixObject obj);
    }

    /// <summary>
    /// Reusable entities: Obtain takes a released one (or makes a new one) and calls Initialize on it.
    /// Objects are released by the game (usually in RemovedFromGame); releasing one that is already free
    /// is ignored.
    /// </summary>
    public class PixObjectPool<T> : IPixObjectPool where T : PixEntity, new()
    {
        private readonly Stack<T> free = new Stack<T>();
        private readonly HashSet<T> freeSet = new HashSet<T>();

        public PixObjectPool(int initialCount)
        {
            for (int i = 0; i < initialCount; i++)
            {
                T obj = new T();
                free.Push(obj);
                freeSet.Add(obj);
            }
        }

        /// <summary>The number of objects waiting to be reused.</summary>
        public int FreeCount { get { return free.Count; } }

        public T ObtainObject()
        {
            T obj;
            if (free.Count > 0)
            {
                obj = free.Pop();
                freeSet.Remove(obj);
            }
            else
            {
                obj = new T();
            }
            obj.Initialize();
            return obj;
        }

        public void ReleaseObject(T obj)
        {
            if (obj == null || freeSet.Contains(obj)) return;
            free.Push(obj);
            freeSet.Add(obj);
        }

        public PixObject ObtainPixObject()
        {
            return ObtainObject();
        }

        public void ReleasePixObject(PixObject obj)
        {
            ReleaseObject(obj as T);
        }
    }
}
