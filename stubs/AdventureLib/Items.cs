// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// Something that can be carried. A carried item is out of the scene (MovingActor.Item holds it);
    /// Drop puts it back into a room where it falls to the dropper's feet. An item in an ItemContainer
    /// is a scene object held in place there (Container set).
    /// Player rules: with empty hands the Item button picks up the targeted item (CanPickup, then
    /// Pickup, which frees it from its container; on true it leaves the room and goes to the hand,
    /// playing Sound). IsInteractable items offer their ActionString on the Interact button;
    /// IsItemInteractable items lying about can be the target of the held item.
    /// </summary>
    public class InventoryItem : MovingRoomObject
    {
        internal float depthOutsideContainer = float.NaN;

        public InventoryItem()
        {
            Sound = "DefaultItem";
        }

        public InventoryItem(string imageName) : this()
        {
            Image = PixGame.Instance.GetImage(imageName);
        }

        /// <summary>The sound played when it is picked up, dropped or put somewhere.</summary>
        public string Sound { get; set; }

        public ItemContainer Container { get; set; }

        public virtual bool IsInteractable { get; set; }
        public bool IsItemInteractable { get; set; }
        public bool IsNamePlural { get; set; }
        public bool IsDivisible { get; set; }

        /// <summary>Whether entity may take it: true, or what its container's RemoveItem says.</summary>
        public virtual bool Pickup(PixEntity entity)
        {
            return Container == null || Container.RemoveItem(this, false);
        }

        /// <summary>
        /// Puts the item into entity's room at entity's middle, falling to entity's feet; with
        /// useMomentum it keeps entity's DX.
        /// </summary>
        public virtual void Drop(RoomObject entity, bool useMomentum)
        {
            Container = null;
            X = entity.MidX - Width / 2f;
            float feet = entity.Y + entity.Height;
            Y = Math.Min(entity.MidY - Height / 2f, feet - Height);
            FloorLevel = feet;
            DX = useMomentum ? entity.DX : 0;
            DY = 0;
            Gravity = PixGame.PixelScale * 7 * 7;
            OnGround = false;
            Visible = true;
            CollisionEnabled = true;

            Room room = entity.Room;
            if (room != null)
            {
                room.AddObject(this);
            }
            else
            {
                Room = null;
                PixScene scene = entity.Scene ?? (AdventureGameState.Instance != null ? AdventureGameState.Instance.AdventureScene : null);
                if (scene != null)
                    scene.AddObject(this);
            }
        }
    }

    /// <summary>
    /// Holds one item in place at (X + ItemXOffset, Y + ItemYOffset) — the offset locates the item's
    /// bottom edge — drawn at ItemDepth (default: just in front of the container). Open gates access
    /// (default true): AddItem/RemoveItem without force fail while closed, AddItem also while full.
    /// The player's held item can be put in it (the base item hooks).
    /// </summary>
    public class ItemContainer : InteractableEntity
    {
        public ItemContainer()
        {
            Open = true;
            ItemDepth = float.NaN;
        }

        public InventoryItem Item { get; private set; }
        public bool Open { get; set; }
        public virtual float ItemXOffset { get; set; }
        public virtual float ItemYOffset { get; set; }
        public float ItemDepth { get; set; }

        /// <summary>Puts the item in place (the container must already be in a room or scene).</summary>
        public virtual bool AddItem(InventoryItem item, bool force)
        {
            if (item == null)
                return false;
            if (!force && (!Open || Item != null))
                return false;

            // Item is set first: offsets may depend on it.
            Item = item;
            item.Container = this;
            if (float.IsNaN(item.depthOutsideContainer))
                item.depthOutsideContainer = item.Depth;
            item.X = X + ItemXOffset;
            item.Y = Y + ItemYOffset - item.Height;
            item.Depth = float.IsNaN(ItemDepth) ? Depth - 0.01f : ItemDepth;
            item.Gravity = 0;
            item.FloorLevel = float.NaN;
            item.DX = 0;
            item.DY = 0;

            if (Room != null)
            {
                Room.AddObject(item);
            }
            else if (Scene != null)
            {
                item.Room = null;
                Scene.AddObject(item);
            }
            return true;
        }

        /// <summary>Frees the item and takes it out of the room (false without force while closed).</summary>
        public virtual bool RemoveItem(InventoryItem item, bool force)
        {
            if (item == null || item.Container != this)
                return false;
            if (!force && !Open)
                return false;

            if (Item == item)
                Item = null;
            item.Container = null;
            if (!float.IsNaN(item.depthOutsideContainer))
            {
                item.Depth = item.depthOutsideContainer;
                item.depthOutsideContainer = float.NaN;
            }
            if (item.Room != null)
                item.Room.RemoveObject(item);
            else if (item.ContainingScene != null)
                item.ContainingScene.RemoveObject(item);
            return true;
        }

        public override bool CanItemInteract(InventoryItem item)
        {
            return Open && Item == null;
        }

        public override string GetItemInteractText(InventoryItem item)
        {
            return "Put " + item.Name + (Name != null ? " in " + Name : " here");
        }

        /// <summary>The player puts the held item in.</summary>
        public override void ItemInteract(InventoryItem item)
        {
            if (AddItem(item, false))
            {
                AdventureGameState.Instance.Player.Item = null;
                if (item.Sound != null)
                    PixGame.Instance.PlaySound(item.Sound, Volume);
            }
        }
    }
}
