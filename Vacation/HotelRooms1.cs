using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The rooms behind the first-floor hallway: room No. 1 on the right (door No. 1 and the
    /// balcony window) and room No. 2 on the left, whose door opens in act three while the maid
    /// cleans it. The maid's linen closet key lies on the bed there until the closet is opened.
    /// </summary>
    public class HotelRooms1 : IndoorRoom
    {
        public HotelRooms1(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "HotelRooms1")
        {
            // Room No. 2, left of StartX + 29.
            Bed bed = new Bed();
            bed.X = StartX + PixGame.PixelScale * 5;
            AddObject(bed, FloorMid);

            if (!PixSaveState.HasKey("LinenClosetDoor"))
            {
                bed.AddItem(new LinenClosetKey(), true);
            }

            Maid maid = new Maid();
            maid.X = StartX + PixGame.PixelScale * 16;
            AddObject(maid, FloorMid);

            // Room No. 1, right of StartX + 48.
            bed = new Bed();
            bed.X = StartX + PixGame.PixelScale * 56;
            AddObject(bed, FloorMid);

            // Calling the desk sends the clerk to knock at door No. 1 in the first-floor hallway.
            RoomTelephone phone = new RoomTelephone();
            phone.X = StartX + PixGame.PixelScale * 84;
            AddObject(phone, FloorBack - PixGame.PixelScale * 8);
        }
    }
}
