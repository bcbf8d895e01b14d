using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Hotel hallway, used for both upper floors. It holds only the doors InGame adds; the clerk's
    /// knocking reads the first of them, so none are added here.
    /// </summary>
    public class HotelHallway : IndoorRoom
    {
        public HotelHallway(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "HotelHallway")
        {
        }
    }
}
