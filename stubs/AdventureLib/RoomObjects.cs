// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// An entity that belongs to a room. Room is a plain stored reference (set by Room.AddObject or
    /// by hand) and may be null. Volume is the loudness of sounds it makes, by its distance from the
    /// player.
    /// </summary>
    public class RoomObject : PixEntity
    {
        private Room room;

        public RoomObject()
        {
            VolumeDecayFactor = 150;
        }

        /// <summary>The art pixel scale, for subclasses that write sizes as N * PixelScale.</summary>
        protected static int PixelScale
        {
            get { return PixGame.PixelScale; }
        }

        public virtual Room Room
        {
            get { return room; }
            set { room = value; }
        }

        /// <summary>Distance (in art pixels) over which Volume falls from 1 to 0.</summary>
        public float VolumeDecayFactor { get; set; }

        /// <summary>
        /// 0..1: full at the player, falling off linearly over VolumeDecayFactor art pixels; 0 for
        /// an object in another zone than the current room's (zones overlap in world space).
        /// </summary>
        public float Volume
        {
            get
            {
                AdventureGameState state = AdventureGameState.Instance;
                if (state == null || state.CurrentRoom == null || state.AdventureScene == null || Scene != state.AdventureScene)
                    return 1f;
                Room r = Room;
                if (r != null && r.Zone != state.CurrentRoom.Zone)
                    return 0f;
                Vector2 listener;
                if (state.Player != null)
                    listener = state.Player.MidPoint;
                else
                    listener = new Vector2(Scene.CameraX + PixGame.Instance.ScreenWidth / 2f, Scene.CameraY + PixGame.Instance.ScreenHeight / 2f);
                float range = Math.Max(1f, VolumeDecayFactor) * PixGame.PixelScale;
                return PixUtil.Clamp(1f - Vector2.Distance(MidPoint, listener) / range, 0f, 1f);
            }
        }

        /// <summary>Called by Room.AddObject once the object is in the room and the scene.</summary>
        public virtual void AddedToRoom()
        {
        }
    }

    /// <summary>A plain picture placed in a room (furniture, signs, perches); nothing to do with it.</summary>
    public class SimpleObject : RoomObject
    {
        public SimpleObject(string imageName)
        {
            Image = PixGame.Instance.GetImage(imageName);
        }
    }

    /// <summary>
    /// Something the player can interact with: it is in the "Interactable" collision group (default
    /// CollisionPriority 0.5; the player's target is the overlapping one with the highest priority).
    /// The Interact button offers ActionString, or "Look at" Name when only LookAtString is set; the
    /// Item button with a held item offers GetItemInteractText when CanItemInteract accepts the item.
    /// </summary>
    public class InteractableEntity : RoomObject
    {
        public InteractableEntity()
        {
            SetCollisionGroup("Interactable");
            CollisionPriority = 0.5f;
        }

        public InteractableEntity(string imageName) : this()
        {
            Image = PixGame.Instance.GetImage(imageName);
        }

        public virtual string Name { get; set; }
        public virtual string ActionString { get; set; }
        public virtual string LookAtString { get; set; }

        /// <summary>The base says the look text when the player interacts.</summary>
        public virtual void Interact(RoomObject entity)
        {
            AdventurePlayer player = entity as AdventurePlayer;
            string look = LookAtString;
            if (player != null && look != null)
                player.SayText(look);
        }

        public virtual bool CanItemInteract(InventoryItem item)
        {
            return false;
        }

        /// <summary>The prompt for using an item on this; null offers nothing.</summary>
        public virtual string GetItemInteractText(InventoryItem item)
        {
            return null;
        }

        /// <summary>Uses the item on this. The item is not used up unless this says so
        /// (Player.Item = null).</summary>
        public virtual void ItemInteract(InventoryItem item)
        {
        }

        /// <summary>What the Interact button offers, or null.</summary>
        internal string InteractPrompt
        {
            get
            {
                string action = ActionString;
                if (action != null)
                    return action;
                if (LookAtString != null)
                    return Name != null ? "Look at " + Name : "Look";
                return null;
            }
        }
    }

    /// <summary>
    /// An interactable with simple physics: gravity, a floor at the world Y FloorLevel (Bounce when it
    /// reaches it), the room's walk bounds as walls (CheckLeftEdge/CheckRightEdge, true = may carry
    /// on) and friction while resting on the floor.
    /// </summary>
    public class MovingRoomObject : InteractableEntity
    {
        private const float Friction = 6f;
        private float lastSeconds;

        public MovingRoomObject()
        {
            Gravity = PixGame.PixelScale * 7 * 7;
            FloorLevel = float.NaN;
            BounceSound = "Bounce";
        }

        /// <summary>World Y of the floor it lands on (Room.AddObject(o, floorY) sets it; while NaN a
        /// falling object lands on its room's FloorFront).</summary>
        public float FloorLevel { get; set; }
        /// <summary>Share of the fall speed kept when bouncing (0: no bounce).</summary>
        public float Restitution { get; set; }
        /// <summary>Played by Hit; null for silence.</summary>
        public string BounceSound { get; set; }
        public bool OnGround { get; protected set; }

        private float BounceThreshold
        {
            get { return PixGame.PixelScale * 5f; }
        }

        public override void Update(float secondsElapsed)
        {
            lastSeconds = secondsElapsed;
            base.Update(secondsElapsed);

            if (DX < 0)
                CheckLeftEdge();
            else if (DX > 0)
                CheckRightEdge();

            float floor = FloorLevel;
            if (float.IsNaN(floor) && Gravity != 0 && Room != null)
                floor = Room.FloorFront;
            if (!float.IsNaN(floor) && Y + Height > floor)
            {
                Y = floor - Height;
                Bounce();
            }
            else if (DY != 0)
            {
                OnGround = false;
            }
        }

        /// <summary>Reaching the floor: a hard landing calls Hit and bounces back by Restitution; a soft
        /// one rests (OnGround) with friction.</summary>
        public virtual void Bounce()
        {
            float impact = DY;
            if (impact > BounceThreshold)
            {
                Hit();
                DY = -impact * Restitution;
                if (-DY < BounceThreshold)
                    DY = 0;
            }
            else if (DY > 0)
            {
                DY = 0;
            }
            OnGround = DY == 0;
            if (OnGround)
            {
                DX -= DX * Math.Min(1f, Friction * lastSeconds);
                if (Math.Abs(DX) < PixGame.PixelScale * 0.5f)
                    DX = 0;
            }
        }

        /// <summary>An impact: plays BounceSound.</summary>
        public virtual void Hit()
        {
            if (BounceSound != null)
                PixGame.Instance.PlaySound(BounceSound, Volume);
        }

        /// <summary>Running into a wall: Hit, and DX turns back by Restitution.</summary>
        public virtual void HitWall()
        {
            Hit();
            DX = -DX * Restitution;
        }

        public virtual bool CheckLeftEdge()
        {
            Room r = Room;
            if (r != null && X < r.StartMoveX)
            {
                X = r.StartMoveX;
                HitWall();
                return false;
            }
            return true;
        }

        public virtual bool CheckRightEdge()
        {
            Room r = Room;
            if (r != null && X + Width > r.EndMoveX)
            {
                X = r.EndMoveX - Width;
                HitWall();
                return false;
            }
            return true;
        }
    }
}
