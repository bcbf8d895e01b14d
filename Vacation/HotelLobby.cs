using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// Hotel lobby. The clerk works at the desk and walks back to it after every errand; InGame
    /// adds him and the doors (the propped front door, the stairs and the lost and found door).
    /// </summary>
    public class HotelLobby : IndoorRoom
    {
        /// <summary>
        /// The clerk's place: he stands behind it, so it is drawn in front of him.
        /// </summary>
        public SimpleObject Desk { get; private set; }

        public HotelLobby(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "HotelLobby")
        {
            Desk = new SimpleObject("HotelDesk");
            Desk.X = StartX + PixGame.PixelScale * 36;
            Desk.Depth = 0.7f;
            AddObject(Desk, FloorMid);
        }
    }
}
