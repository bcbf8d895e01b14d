/*
 * An inventory rope that, in room MainStreet2_2, lets the player climb onto or off the ice cream
 * truck. ActionString, Pickup and Interact all choose their branch by one test: whether the
 * player's Y is less than the rope's Y. Climbing up puts the player on the truck roof, sets the
 * truck's PlayerOnTop flag and limits the player's walking range to the roof. Climbing down clears
 * that flag and those limits.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class BedSheetRope : InventoryItem
    {
        public BedSheetRope()
            : base("BedSheetRope")
        {
            Name = "Bed Sheet Rope";
            IsInteractable = true;
        }

        public override string ActionString
        {
            get
            {
                // A player Y below the rope's Y picks the "down" label, matching the branch that
                // Interact takes.
                return AdventureGameState.Instance.Player.Y < Y ? "Climb Down Rope" : "Climp Up Rope";
            }
        }

        public override bool Pickup(PixelEngine.PixEntity entity)
        {
            // The rope can only be taken from the lesser-Y side. It leaves the room and the player
            // ends up holding a fresh SpareBedSheet. The method returns false in both branches.
            if (AdventureGameState.Instance.Player.Y < Y)
            {
                Room.RemoveObject(this);
                AdventureGameState.Instance.Player.Item = new SpareBedSheet();
            }
            else
            {
                AdventureGameState.Instance.Player.SayText("I don't want to\nget stranded!");
            }
            return false;
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            // The room is found from the rope's own mid X and Y, not from the player's room, so
            // only a rope standing in MainStreet2_2 can be climbed.
            var room = AdventureGameState.Instance.GetContainingRoom(Room.Zone, MidX, Y);
            if (room is MainStreet2_2)
            {
                if (AdventureGameState.Instance.Player.Y < Y)
                {
                    // Climbing needs the truck to be stopped with its destination at its right
                    // stop; while it moves or waits elsewhere, the player says there is nowhere to
                    // climb.
                    if (!IceCreamTruck.Instance.Moving && IceCreamTruck.Instance.DestinationX == IceCreamTruck.Instance.RightStopX)
                    {
                        // The player is centred on the rope, with feet at the bottom of the rope's
                        // box. The forced move range then runs from the truck's X plus 10 scaled
                        // pixels to its right edge minus 3, so walking stays on the roof.
                        AdventureGameState.Instance.Player.X = MidX - AdventureGameState.Instance.Player.Width / 2;
                        AdventureGameState.Instance.Player.Y = BoundingBox.Bottom - AdventureGameState.Instance.Player.Height;
                        IceCreamTruck.Instance.PlayerOnTop = true;
                        AdventureGameState.Instance.Player.ForceStartMoveX = IceCreamTruck.Instance.X + PixGame.PixelScale * 10;
                        AdventureGameState.Instance.Player.ForceEndMoveX = IceCreamTruck.Instance.BoundingBox.Right - PixGame.PixelScale * 3;
                        PixGame.Instance.PlaySound("Ladder");
                    }
                    else
                    {
                        AdventureGameState.Instance.Player.SayText("There is nowhere to\nclimb to!");
                    }
                }
                else
                {
                    IceCreamTruck.Instance.PlayerOnTop = false;
                    // The extreme float values lift the roof movement limits that climbing up set.
                    AdventureGameState.Instance.Player.ForceStartMoveX = float.MinValue;
                    AdventureGameState.Instance.Player.ForceEndMoveX = float.MaxValue;
                    // The player is dropped so their feet rest on the room's middle floor line.
                    AdventureGameState.Instance.Player.Y = room.FloorMid - AdventureGameState.Instance.Player.Height;
                    PixGame.Instance.PlaySound("Ladder");
                }
            }
            else
            {
                AdventureGameState.Instance.Player.SayText("There is nowhere to\nclimb to!");
            }
        }
    }
}
