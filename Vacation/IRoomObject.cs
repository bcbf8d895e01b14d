/*
 * Chains room objects through settable previous and next links, reports whether each blocks high
 * or low, and accepts a KarateRoom.
 */
using Microsoft.Xna.Framework;

namespace Vacation
{
    public interface IRoomObject
    {
        IRoomObject PreviousObject
        {
            get;
            set;
        }

        IRoomObject NextObject
        {
            get;
            set;
        }

        bool BlocksHigh
        {
            get;
        }

        bool BlocksLow
        {
            get;
        }

        void SetRoom(KarateRoom room);
    }
}
