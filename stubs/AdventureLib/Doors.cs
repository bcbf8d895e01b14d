// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// A passage to OtherDoor (linked by AdventureGameState.AddDoor*). Interact: OpenAction may refuse
    /// (it speaks for itself); a door with nowhere to go, or a locked LockableDoor, plays
    /// "LockedDoor" and the player says so; otherwise DoorSound plays and the entity comes out at
    /// OtherDoor, standing at OtherDoor.Y + OtherDoor.DoorEntityYOffset (the room's middle floor
    /// unless changed). The player also takes the other door's walk limits (ForceStartMoveX/
    /// ForceEndMoveX) and the other door's room becomes the current room.
    /// </summary>
    public class Door : InteractableEntity
    {
        public Door() : this("Door")
        {
        }

        public Door(string imageName) : base(imageName)
        {
            Name = "Door";
            ActionString = "Open door";
            DoorSound = "OpenDoor";
            ForceStartMoveX = float.MinValue;
            ForceEndMoveX = float.MaxValue;
        }

        /// <summary>Asked with the entity passing through; false keeps the door shut.</summary>
        public Func<PixEntity, bool> OpenAction { get; set; }

        /// <summary>Played when someone passes through.</summary>
        public string DoorSound { get; set; }

        public Door OtherDoor { get; internal set; }

        /// <summary>Where someone coming out stands: their bottom at Y + DoorEntityYOffset.</summary>
        public float DoorEntityYOffset { get; set; }

        /// <summary>Walk limits given to the player coming out of this door (none by default).</summary>
        public float ForceStartMoveX { get; set; }
        public float ForceEndMoveX { get; set; }

        /// <summary>Whether nobody may pass from this side now.</summary>
        protected virtual bool IsLocked
        {
            get { return false; }
        }

        /// <summary>Whether a walker may route through this door (used by BehavingActor).</summary>
        internal bool Passable
        {
            get { return OtherDoor != null && OtherDoor.Room != null && !IsLocked; }
        }

        public override void Interact(RoomObject entity)
        {
            if (OpenAction != null && !OpenAction(entity))
                return;

            if (OtherDoor == null || OtherDoor.Room == null || IsLocked)
            {
                PixGame.Instance.PlaySound("LockedDoor", Volume);
                AdventurePlayer player = entity as AdventurePlayer;
                if (player != null)
                    player.SayText("It's locked.");
                return;
            }

            if (DoorSound != null)
                PixGame.Instance.PlaySound(DoorSound, Math.Max(Volume, OtherDoor.Volume));
            PassThrough(entity);
        }

        private void PassThrough(RoomObject entity)
        {
            Door other = OtherDoor;
            Room room = other.Room;
            entity.Room = room;
            entity.X = other.MidX - entity.Width / 2f;
            entity.Y = other.Y + other.DoorEntityYOffset - entity.Height;
            entity.DX = 0;

            MovingActor actor = entity as MovingActor;
            if (actor != null)
                actor.ArrivedThroughDoor();

            AdventurePlayer player = entity as AdventurePlayer;
            AdventureGameState state = AdventureGameState.Instance;
            if (player != null && state != null && state.Player == player)
            {
                player.ForceStartMoveX = other.ForceStartMoveX;
                player.ForceEndMoveX = other.ForceEndMoveX;
                float min = Math.Max(room.StartMoveX, player.ForceStartMoveX);
                float max = Math.Min(room.EndMoveX, player.ForceEndMoveX) - player.Width;
                if (min <= max)
                    player.X = PixUtil.Clamp(player.X, min, max);
                state.SetRoom(room);
                state.MoveCameraInstantly = true;
            }
        }
    }

    /// <summary>
    /// A door that can be Locked; the item whose Name is Key unlocks it ("DoorUnlock", the key is used
    /// up, and SaveStateName is saved so it stays unlocked after a reload).
    /// </summary>
    public class LockableDoor : Door
    {
        public LockableDoor()
        {
        }

        public bool Locked { get; set; }
        /// <summary>The Name of the item that unlocks it.</summary>
        public string Key { get; set; }
        /// <summary>Save key recording that it was unlocked.</summary>
        public string SaveStateName { get; set; }

        protected override bool IsLocked
        {
            get { return Locked; }
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            if (SaveStateName != null && PixSaveState.HasKey(SaveStateName))
                Locked = false;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return Locked && Key != null && item != null && item.Name == Key;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Unlock door with " + item.Name;
        }

        public override void ItemInteract(InventoryItem item)
        {
            Locked = false;
            PixGame.Instance.PlaySound("DoorUnlock", Volume);
            AdventureGameState.Instance.Player.Item = null;
            if (SaveStateName != null)
            {
                PixSaveState.SetBool(SaveStateName, true);
                PixSaveState.Save();
            }
        }
    }
}
