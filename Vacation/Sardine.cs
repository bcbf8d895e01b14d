/*
 * Sardine that lures the seagull. When the gull has no target and lines up with the sardine's
 * room, it flies to the sardine. Removing the sardine sends a gull that targeted it to a new
 * perch.
 */
using AdventureLib;

namespace Vacation
{
    public class Sardine : InventoryItem
    {
        public Sardine()
            : base("Sardine")
        {
            Name = "Sardine";
        }

        public override void RemovedFromGame()
        {
 	        base.RemovedFromGame();
            if (Seagull.Instance.Target == this)
            {
                Seagull.Instance.FlyToNewPerch();
                Seagull.Instance.Target = null;
            }
        }

        public override void Update(float secondsElapsed)
        {
 	        base.Update(secondsElapsed);
            if (Seagull.Instance.Target == null)
            {
                // Looks up the room in the gull's zone at the gull's X but the sardine's Y.
                if (AdventureGameState.Instance.GetContainingRoom(Seagull.Instance.Room.Zone, Seagull.Instance.X, Y) == Room)
                {
                    Seagull.Instance.FlyToTarget(this);
                    // The FixedChess flag makes the chess piece fall only on the first lure.
                    if (!PixelEngine.PixSaveState.HasKey("FixedChess"))
                    {
                        ChessPiece.Instance.Fall();
                        PixelEngine.PixSaveState.SetBool("FixedChess", true);
                    }
                }
            }
        }
    }
}
