using AdventureLib;
using PixelEngine;

namespace Vacation
{
    /// <summary>
    /// A street door that never opens. It is placed as scenery and linked to no other door.
    /// </summary>
    public class LockedDoor : Door
    {
        public LockedDoor()
            : base("Door")
        {
            OpenAction = (PixEntity entity) =>
            {
                if (entity is AdventurePlayer)
                {
                    PixGame.Instance.PlaySound("LockedDoor", Volume);
                    AdventureGameState.Instance.Player.SayText("It's locked.");
                }
                return false;
            };
        }
    }
}
