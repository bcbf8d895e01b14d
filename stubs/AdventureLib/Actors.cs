// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// A speaker that walks. GoToX walks until X reaches x (clamped to the player's walk bounds, over
    /// exits, with ObeyObjectBounds), then stops and runs the arrive action once; Stop cancels it. Walking speed
    /// is RunSpeed * WalkSpeedFactor px/s. While walking, "WalkLeft"/"WalkRight" play by the sign of
    /// DX; sequences added with speed 0 are driven at a rate following the speed and rest on their
    /// first frame when the walk ends. A walker crossing into the next room of its zone takes that
    /// room as its Room.
    /// </summary>
    public class MovingActor : Speaker
    {
        /// <summary>RunSpeed is scaled by this to px/s (a RunSpeed of 540 * PixelScale walks 36 art px/s).</summary>
        public const float WalkSpeedFactor = 1f / 15f;

        private Action arriveAction;
        private readonly HashSet<string> checkedSequences = new HashSet<string>();
        private readonly HashSet<string> drivenSequences = new HashSet<string>();
        private bool walkAnimating;

        public MovingActor()
        {
            RunSpeed = 300 * PixGame.PixelScale;
        }

        public float RunSpeed { get; set; }
        public bool Moving { get; private set; }
        public float DestinationX { get; private set; }
        public bool ObeyObjectBounds { get; set; }

        /// <summary>The carried item (out of the scene). Setting it replaces the old one without
        /// dropping it; null uses it up.</summary>
        public InventoryItem Item { get; set; }

        protected float WalkSpeed
        {
            get { return Math.Abs(RunSpeed) * WalkSpeedFactor; }
        }

        public virtual void GoToX(float x)
        {
            StartWalk(x, null);
        }

        public void GoToX(float x, Action arriveAction)
        {
            StartWalk(x, arriveAction);
        }

        private void StartWalk(float x, Action action)
        {
            Room room = Room;
            if (ObeyObjectBounds && room != null)
            {
                // The player's bounds: over an exit into the room beside, else the room's own.
                while (x + Width / 2 >= room.EndX && room.HasRightExit && room.GetRoomToRight() != null)
                    room = room.GetRoomToRight();
                while (x + Width / 2 < room.StartX && room.HasLeftExit && room.GetRoomToLeft() != null)
                    room = room.GetRoomToLeft();
                x = Math.Max(room.StartMoveX, Math.Min(x, room.EndMoveX - Width));
            }
            DestinationX = x;
            Moving = true;
            arriveAction = action;
        }

        /// <summary>Stops walking at once; a pending arrive action is dropped.</summary>
        public void Stop()
        {
            Moving = false;
            arriveAction = null;
            DX = 0;
            StopWalkAnimation();
        }

        /// <summary>Shows the next frame of the current sequence (wrapping).</summary>
        public void SwitchPose()
        {
            if (Animation == null || Animation.CurrentSequence == null)
                return;
            int n = Animation.CurrentSequence.Frames.Length;
            Animation.SetFrame((Animation.CurrentFrame + 1) % n);
        }

        /// <summary>A footstep, for walk sequences' frame callbacks.</summary>
        protected void Step()
        {
            float volume = Volume;
            if (volume > 0)
                PixGame.Instance.PlaySound("Step", volume);
        }

        /// <summary>Whether the actor walks by itself this frame besides GoToX (the player's input).</summary>
        internal virtual bool SelfWalking
        {
            get { return false; }
        }

        internal virtual void ArrivedThroughDoor()
        {
        }

        public override void Update(float secondsElapsed)
        {
            bool arrived = false;
            Action arrivedAction = null;
            if (Moving)
            {
                float distance = DestinationX - X;
                float step = WalkSpeed * secondsElapsed;
                if (Math.Abs(distance) <= step || WalkSpeed <= 0)
                {
                    X = DestinationX;
                    DX = 0;
                    Moving = false;
                    arrived = true;
                    arrivedAction = arriveAction;
                    arriveAction = null;
                }
                else
                {
                    DX = Math.Sign(distance) * WalkSpeed;
                }
            }

            base.Update(secondsElapsed);

            if (Moving || SelfWalking)
            {
                FollowRoom();
                UpdateWalkAnimation();
            }
            else if (walkAnimating)
            {
                StopWalkAnimation();
            }

            if (arrived && arrivedAction != null)
                arrivedAction();
        }

        /// <summary>A walker that crossed into the next room of its zone belongs to that room.</summary>
        protected virtual void FollowRoom()
        {
            Room room = Room;
            AdventureGameState state = AdventureGameState.Instance;
            if (room == null || state == null || (MidX >= room.StartX && MidX < room.EndX))
                return;
            Room next = state.GetContainingRoom(room.Zone, MidX, (room.StartY + room.EndY) / 2f);
            if (next != null)
                Room = next;
        }

        private void UpdateWalkAnimation()
        {
            if (Animation == null || DX == 0)
                return;
            string name = DX < 0 ? "WalkLeft" : "WalkRight";
            PixAnimationSequence seq = Animation.GetSequence(name);
            if (seq == null)
                return;
            if (checkedSequences.Add(name) && seq.AnimationSpeed == 0)
                drivenSequences.Add(name);
            if (Animation.CurrentSequence != seq)
                Animation.PlaySequence(name);
            if (drivenSequences.Contains(name))
                seq.AnimationSpeed = Math.Abs(DX) / PixGame.PixelScale * 0.15f;
            walkAnimating = true;
        }

        private void StopWalkAnimation()
        {
            if (!walkAnimating)
                return;
            walkAnimating = false;
            if (Animation == null || Animation.CurrentSequence == null)
                return;
            PixAnimationSequence seq = Animation.CurrentSequence;
            if (drivenSequences.Contains(seq.Name))
            {
                seq.AnimationSpeed = 0;
                Animation.SetFrame(0);
            }
        }
    }

    /// <summary>
    /// The player. MoveLeftRight walks (while CanMove and not frozen), kept inside the room's walk
    /// bounds and ForceStartMoveX/ForceEndMoveX (over an exit edge into the next room). The
    /// target is the overlapping interactable (same zone) with the highest CollisionPriority, the
    /// nearest first among equals. Interact runs target.Interact(player) after CanInteractWith.
    /// Item, with empty hands, picks up the targeted item (CanPickup, item.Pickup); with an item,
    /// uses it on the target that accepts it (CanItemInteract of both, then ItemInteract), or else
    /// DropItem. Freeze blocks walking and both buttons (scripted GoToX still walks); CanMove=false
    /// alone only stops walking.
    /// </summary>
    public class AdventurePlayer : MovingActor
    {
        private bool frozen;
        private bool inputWalking;

        public AdventurePlayer()
        {
            CanMove = true;
            ForceStartMoveX = float.MinValue;
            ForceEndMoveX = float.MaxValue;
            Name = "Me";
        }

        public bool CanMove { get; set; }

        /// <summary>Extra walk limits (float.MinValue/MaxValue: none); doors set them.</summary>
        public float ForceStartMoveX { get; set; }
        public float ForceEndMoveX { get; set; }

        public bool Frozen
        {
            get { return frozen; }
        }

        public void Freeze()
        {
            frozen = true;
            CanMove = false;
            EndInputWalk();
        }

        public void Unfreeze()
        {
            frozen = false;
            CanMove = true;
        }

        /// <summary>Hands free? (Called with null to ask just that.)</summary>
        public virtual bool CanPickup(InventoryItem item)
        {
            return Item == null;
        }

        public virtual bool CanInteractWith(InteractableEntity entity)
        {
            return true;
        }

        /// <summary>For the player: may the held item be used now.</summary>
        public override bool CanItemInteract(InventoryItem item)
        {
            return true;
        }

        /// <summary>Drops the held item at the player's feet, with the player's momentum.</summary>
        public virtual void DropItem()
        {
            InventoryItem item = Item;
            if (item == null)
                return;
            Item = null;
            item.Drop(this, true);
            if (item.Sound != null)
                PixGame.Instance.PlaySound(item.Sound);
        }

        internal override bool SelfWalking
        {
            get { return inputWalking; }
        }

        internal override void ArrivedThroughDoor()
        {
            EndInputWalk();
        }

        private void EndInputWalk()
        {
            if (inputWalking && !Moving)
                DX = 0;
            inputWalking = false;
        }

        /// <summary>Whether the buttons reach the player now.</summary>
        private bool AcceptsInput
        {
            get
            {
                AdventureGameState state = AdventureGameState.Instance;
                return !frozen && state != null && state.Player == this && state.TakesPlayerInput && PixGameBase.InputManager != null;
            }
        }

        public override void Update(float secondsElapsed)
        {
            bool input = AcceptsInput;
            PixInputManager inputManager = PixGameBase.InputManager;

            if (!Moving)
            {
                float axis = input && CanMove ? inputManager.GetAxis("MoveLeftRight") : 0;
                if (axis != 0)
                {
                    DX = axis * WalkSpeed;
                    inputWalking = true;
                }
                else
                {
                    EndInputWalk();
                }
            }
            else
            {
                inputWalking = false;
            }

            float oldX = X;
            Room oldRoom = Room;
            base.Update(secondsElapsed);
            if (inputWalking)
                ClampWalk(oldX, oldRoom);

            if (input && AcceptsInput)
            {
                if (inputManager.WasPressed("Interact"))
                    PressInteract();
                else if (inputManager.WasPressed("Item"))
                    PressItem();
            }
        }

        /// <summary>Keeps a walk inside the bounds of the room stood in before the step, in the
        /// direction walked (exits open the edge).</summary>
        private void ClampWalk(float oldX, Room room)
        {
            if (room == null)
                return;
            if (X < oldX)
            {
                float min = room.HasLeftExit && room.GetRoomToLeft() != null ? float.MinValue : room.StartMoveX;
                min = Math.Max(min, ForceStartMoveX);
                if (X < min)
                    X = Math.Min(oldX, min);
            }
            else if (X > oldX)
            {
                float max = room.HasRightExit && room.GetRoomToRight() != null ? float.MaxValue : room.EndMoveX;
                max = Math.Min(max, ForceEndMoveX);
                if (X + Width > max)
                    X = Math.Max(oldX, max - Width);
            }
        }

        private void PressInteract()
        {
            InteractableEntity target = FindInteractTarget();
            if (target != null && CanInteractWith(target))
                target.Interact(this);
        }

        private void PressItem()
        {
            InventoryItem held = Item;
            if (held != null)
            {
                InteractableEntity target = FindItemTarget(held);
                if (target != null)
                {
                    if (CanItemInteract(held))
                        target.ItemInteract(held);
                }
                else
                {
                    DropItem();
                }
                return;
            }

            InventoryItem item = FindPickupTarget();
            if (item == null || !CanPickup(item) || !item.Pickup(this))
                return;
            if (item.Room != null)
                item.Room.RemoveObject(item);
            else if (item.ContainingScene != null)
                item.ContainingScene.RemoveObject(item);
            item.Container = null;
            Item = item;
            if (item.Sound != null)
                PixGame.Instance.PlaySound(item.Sound);
        }

        // ---- targets ----

        private InteractableEntity FindTarget(Func<InteractableEntity, bool> accepts)
        {
            PixScene scene = Scene;
            if (scene == null)
                return null;
            Rectangle reach = BoundingBox;
            reach.Inflate(PixGame.PixelScale * 2, 0);
            string zone = Room != null ? Room.Zone : null;

            InteractableEntity best = null;
            float bestDistance = 0;
            foreach (PixEntity e in scene.GetCollisionGroup("Interactable"))
            {
                InteractableEntity candidate = e as InteractableEntity;
                if (candidate == null || candidate == this || !candidate.CollisionEnabled || !scene.Contains(candidate))
                    continue;
                if (zone != null)
                {
                    Room room = candidate.Room;
                    if (room != null && room.Zone != zone)
                        continue;
                }
                if (!reach.Intersects(candidate.BoundingBox) || !accepts(candidate))
                    continue;
                float distance = Math.Abs(candidate.MidX - MidX);
                if (best == null || candidate.CollisionPriority > best.CollisionPriority
                    || (candidate.CollisionPriority == best.CollisionPriority && distance < bestDistance))
                {
                    best = candidate;
                    bestDistance = distance;
                }
            }
            return best;
        }

        internal InteractableEntity FindInteractTarget()
        {
            return FindTarget(e =>
            {
                InventoryItem item = e as InventoryItem;
                if (item != null && !item.IsInteractable)
                    return false;
                return e.InteractPrompt != null;
            });
        }

        internal InteractableEntity FindItemTarget(InventoryItem held)
        {
            return FindTarget(e =>
            {
                InventoryItem item = e as InventoryItem;
                if (item != null && !item.IsItemInteractable)
                    return false;
                return e.CanItemInteract(held) && e.GetItemInteractText(held) != null;
            });
        }

        internal InventoryItem FindPickupTarget()
        {
            return FindTarget(e => e is InventoryItem) as InventoryItem;
        }

        /// <summary>What the Interact button offers now, or null.</summary>
        internal string InteractPrompt
        {
            get
            {
                InteractableEntity target = FindInteractTarget();
                return target != null ? target.InteractPrompt : null;
            }
        }

        /// <summary>What the Item button offers now, or null.</summary>
        internal string ItemPrompt
        {
            get
            {
                InventoryItem held = Item;
                if (held != null)
                {
                    InteractableEntity target = FindItemTarget(held);
                    if (target != null)
                        return target.GetItemInteractText(held);
                    return "Drop " + (held.Name ?? "item");
                }
                InventoryItem item = FindPickupTarget();
                return item != null ? "Pick up " + (item.Name ?? "item") : null;
            }
        }
    }

    public enum EActorBehavior
    {
        None,
        Wander,
        RunningTo,
    }

    /// <summary>
    /// An actor with a behaviour. Wander: walks to random spots of its room (pausing between walks),
    /// now and then says a line from sayTextBucket and kicks loose things it runs into.
    /// RunningTo (StartFindObject): walks to the target, through doors (Room.Doors/OtherDoor) when it
    /// is in another room, and calls FoundTarget once on arrival (a door target is not passed).
    /// </summary>
    public class BehavingActor : MovingActor
    {
        protected RandomBucket<string> sayTextBucket = new RandomBucket<string>();
        protected RoomObject targetObject;

        private float waitSeconds;
        private float talkSeconds = 5f;
        private MovingRoomObject lastKicked;

        public BehavingActor()
        {
            Behavior = EActorBehavior.None;
        }

        public EActorBehavior Behavior { get; set; }

        public void StartWander()
        {
            Behavior = EActorBehavior.Wander;
            targetObject = null;
            waitSeconds = 1f + PixGameBase.Random.Next() * 2f;
        }

        public void StartFindObject(RoomObject target)
        {
            targetObject = target;
            Behavior = EActorBehavior.RunningTo;
            Stop();
        }

        /// <summary>Arrival at the target of StartFindObject: the behaviour ends.</summary>
        protected virtual void FoundTarget(RoomObject target)
        {
            Behavior = EActorBehavior.None;
            Stop();
        }

        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            if (Behavior == EActorBehavior.Wander)
                UpdateWander(secondsElapsed);
            else if (Behavior == EActorBehavior.RunningTo && !Moving)
                UpdateRunningTo();
        }

        private void UpdateWander(float secondsElapsed)
        {
            Room room = Room;
            if (room == null)
                return;
            if (!Moving)
            {
                waitSeconds -= secondsElapsed;
                if (waitSeconds <= 0)
                {
                    float min = room.StartMoveX, max = room.EndMoveX - Width;
                    GoToX(min + PixGameBase.Random.Next() * Math.Max(0, max - min), null);
                    waitSeconds = 1f + PixGameBase.Random.Next() * 3f;
                }
            }
            else
            {
                KickWhatIsInTheWay();
            }

            talkSeconds -= secondsElapsed;
            if (talkSeconds <= 0)
            {
                if (!Speaking)
                    SayText(sayTextBucket.Choose());
                talkSeconds = 6f + PixGameBase.Random.Next() * 8f;
            }
        }

        private void KickWhatIsInTheWay()
        {
            PixScene scene = Scene;
            if (scene == null)
                return;
            MovingRoomObject touching = null;
            foreach (PixEntity e in scene.GetCollisionGroup("Interactable"))
            {
                MovingRoomObject thing = e as MovingRoomObject;
                if (thing == null || thing is InventoryItem || !thing.CollisionEnabled)
                    continue;
                if (thing.Room != null && Room != null && thing.Room.Zone != Room.Zone)
                    continue;
                if (BoundingBox.Intersects(thing.BoundingBox))
                {
                    touching = thing;
                    break;
                }
            }
            if (touching != null && touching != lastKicked)
                touching.Interact(this);
            lastKicked = touching;
        }

        private void UpdateRunningTo()
        {
            RoomObject target = targetObject;
            if (target == null || Room == null || target.Room == null)
            {
                Behavior = EActorBehavior.None;
                return;
            }

            if (target.Room == Room)
            {
                float x = target.MidX - Width / 2f;
                if (Math.Abs(X - x) < 1f)
                    FoundTarget(target);
                else
                    GoToX(x, null);
                return;
            }

            Door door = NextDoorTowards(target.Room);
            if (door == null)
            {
                Behavior = EActorBehavior.None;
                return;
            }
            float doorX = door.MidX - Width / 2f;
            if (Math.Abs(X - doorX) < 1f)
            {
                Room before = Room;
                door.Interact(this);
                if (Room == before)
                    Behavior = EActorBehavior.None;
            }
            else
            {
                GoToX(doorX, null);
            }
        }

        /// <summary>The door of this room on a shortest way (by doors) to the goal room, or null.</summary>
        private Door NextDoorTowards(Room goal)
        {
            Dictionary<Room, Door> firstDoor = new Dictionary<Room, Door>();
            Queue<Room> queue = new Queue<Room>();
            firstDoor[Room] = null;
            queue.Enqueue(Room);
            while (queue.Count > 0)
            {
                Room room = queue.Dequeue();
                foreach (Door door in room.Doors)
                {
                    if (!door.Passable)
                        continue;
                    Room next = door.OtherDoor.Room;
                    if (firstDoor.ContainsKey(next))
                        continue;
                    Door first = firstDoor[room] ?? door;
                    if (next == goal)
                        return first;
                    firstDoor[next] = first;
                    queue.Enqueue(next);
                }
            }
            return null;
        }
    }
}
