using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The rooms behind the second-floor hallway: room No. 3 on the right, reached only through
    /// the balcony window, and the linen closet on the left, opened with the key. The spare sheet
    /// is put back in the closet until it has served on the ice cream truck.
    /// </summary>
    public class HotelRooms2 : IndoorRoom
    {
        public HotelRooms2(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "HotelRooms2")
        {
            // The linen closet, left of StartX + 36.
            if (!PixSaveState.HasKey("IceCreamTruckSpeakerSilenced"))
            {
                SpareBedSheet sheet = new SpareBedSheet();
                sheet.X = StartX + PixGame.PixelScale * 20;
                sheet.FloorLevel = FloorMid;
                AddObject(sheet, FloorMid);
            }

            // Room No. 3, right of StartX + 38.
            Bed bed = new Bed();
            bed.X = StartX + PixGame.PixelScale * 56;
            AddObject(bed, FloorMid);

            // Calling the desk sends the clerk up to knock at door No. 3, so he is out of the
            // lobby while the player leaves by the window.
            RoomTelephone phone = new RoomTelephone();
            phone.X = StartX + PixGame.PixelScale * 84;
            AddObject(phone, FloorBack - PixGame.PixelScale * 8);
        }
    }
}
