using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// The lost and found room behind the hotel lobby. The broken kite and a beach towel lie on
    /// the table until each has done its job at the beach.
    /// </summary>
    public class LostAndFound : IndoorRoom
    {
        public LostAndFound(string zone, int xOffset, int yOffset)
            : base(zone, xOffset, yOffset, "LostAndFound")
        {
            // The table must be in the room before anything is put on it.
            LostAndFoundTable table = new LostAndFoundTable();
            table.X = StartX + PixGame.PixelScale * 40;
            AddObject(table, FloorMid);

            if (!PixSaveState.HasKey("UmbrellaInPlace"))
            {
                table.AddObject(new KiteItem());
            }

            if (!PixSaveState.HasKey("TowelInPlace"))
            {
                table.AddObject(new BeachTowel());
            }
        }
    }
}
