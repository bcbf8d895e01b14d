/*
 * A deflated raft that can be patched with Gum and inflated into a Raft near the beach water. The
 * patched state is kept in the "PatchedRaft" save key and copied onto the inflated Raft.
 */
using PixelEngine;
using AdventureLib;

namespace Vacation
{
    public class RaftItem : InventoryItem
    {
        public bool Patched { get; set; }

        public override bool IsInteractable
        {
            get
            {
                // Can be used only when it is not inside a container.
                return Container == null;
            }
        }
        
        public RaftItem()
            : base("RaftItem")
        {
            Name = "Deflated Kiddie Raft";
            ActionString = "Inflate Raft";
            IsItemInteractable = true;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();

            // Restores the patch from the save once the raft is added to the game.
            if (PixSaveState.HasKey("PatchedRaft"))
            {
                Patched = true;
            }
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            // Any Gum is accepted.
            return item is Gum;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Patch Raft with Gum";
        }

        public override void ItemInteract(InventoryItem item)
        {
            Patched = true;
            PixSaveState.SetBool("PatchedRaft", true);
            PixGame.Instance.PlaySound("DefaultItem", Volume);
            // The gum is used up by clearing the player's held item.
            AdventureGameState.Instance.Player.Item = null;
            AdventureGameState.Instance.Player.SayText("That should hold it\nfor long enough.");
        }

        public override void Interact(RoomObject entity)
        {
            base.Interact(entity);

            if (entity is AdventurePlayer)
            {
                // Inflation needs the Beach room and an X left of the room start plus WaterOffset
                // plus 10 scaled pixels. With PixelScale 2, that is within 20 pixels past the
                // water offset.
                if (this.Room is Beach && X < Room.StartX + Beach.WaterOffset + PixGame.PixelScale * 10)
                {
                    PixGame.Instance.PlaySound("GumBlow", Volume);
                    Raft raft = new Raft();
                    // The inflated raft inherits the patch state and rests on the room's middle
                    // floor line, then replaces this item in the room.
                    raft.Patched = Patched;
                    raft.X = X;
                    raft.FloorLevel = Room.FloorMid;
                    Room.AddObject(raft);
                    Room.RemoveObject(this);
                }
                else
                {
                    AdventureGameState.Instance.Player.SayText("No point unless it is\ncloser to the water.");
                }
            }
        }
    }
}
