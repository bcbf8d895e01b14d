// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// One room of the adventure: a RoomWidth x RoomHeight rectangle of the world at (StartX, StartY),
    /// in a zone (a separate strip of rooms: the street, the cafe, the hotel...). x and y place the room
    /// within its zone; each zone after the first built is moved further down the world (see
    /// AdventureGameState), so zones never overlap, and only the current room's zone is drawn. Building a room
    /// adds its backdrop image to the adventure state's scene, so rooms are built after that state's
    /// Start. Floors are measured up from the room's bottom edge (FloorX = EndY - FloorXOffset).
    /// </summary>
    public class Room
    {
        public static int RoomWidth { get; set; }
        public static int RoomHeight { get; set; }

        private readonly List<Door> doors = new List<Door>();

        public Room(string zone, float x, float y, string backdropImage)
        {
            AdventureGameState state = AdventureGameState.Instance;
            if (state == null || state.AdventureScene == null)
                throw new InvalidOperationException("AdventureLib: rooms are built while the adventure state runs (after its Start)");

            Zone = zone;
            StartX = x;
            StartY = y + state.ZoneOffsetY(zone);
            StartMoveX = StartX;
            EndMoveX = EndX;
            // Indoor defaults; street rooms set their own.
            FloorFrontOffset = PixGame.PixelScale * 2;
            FloorMidOffset = PixGame.PixelScale * 4;
            FloorBackOffset = PixGame.PixelScale * 6;
            BackgroundColor = PixColor.Black;

            state.RegisterRoom(this);
            if (backdropImage != null)
                state.AdventureScene.AddObject(new RoomBackdrop(this, PixGame.Instance.GetImage(backdropImage)));
        }

        public string Zone { get; private set; }
        public float StartX { get; private set; }
        public float StartY { get; private set; }
        public float EndX { get { return StartX + RoomWidth; } }
        public float EndY { get { return StartY + RoomHeight; } }

        /// <summary>How far walkers may go; the room edges unless set.</summary>
        public float StartMoveX { get; set; }
        public float EndMoveX { get; set; }

        public float FloorFrontOffset { get; set; }
        public float FloorMidOffset { get; set; }
        public float FloorBackOffset { get; set; }
        public float FloorFront { get { return EndY - FloorFrontOffset; } }
        public float FloorMid { get { return EndY - FloorMidOffset; } }
        public float FloorBack { get { return EndY - FloorBackOffset; } }

        /// <summary>Moves the camera down by this much, showing part of the room below.</summary>
        public float CameraYOffset { get; set; }
        public PixColor BackgroundColor { get; set; }

        /// <summary>The doors of this room, in the order the AddDoor calls placed them.</summary>
        public IList<Door> Doors { get { return doors; } }

        internal bool HasLeftExit { get; private set; }
        internal bool HasRightExit { get; private set; }

        /// <summary>The player may walk over the left edge into the room beside it.</summary>
        public void AddLeftExit()
        {
            HasLeftExit = true;
        }

        public void AddRightExit()
        {
            HasRightExit = true;
        }

        public Room GetRoomToLeft()
        {
            return AdventureGameState.Instance.GetContainingRoom(Zone, StartX - 1, StartY + 1);
        }

        public Room GetRoomToRight()
        {
            return AdventureGameState.Instance.GetContainingRoom(Zone, EndX + 1, StartY + 1);
        }

        internal void AddDoorToList(Door door)
        {
            doors.Add(door);
        }

        /// <summary>Adds an object to the room (and the scene) where it stands.</summary>
        public void AddObject(RoomObject obj)
        {
            obj.Room = this;
            AdventureGameState.Instance.AdventureScene.AddObject(obj);
            obj.AddedToRoom();
        }

        /// <summary>Adds an object standing on floorY (its bottom edge there; a moving object's
        /// FloorLevel becomes floorY).</summary>
        public void AddObject(RoomObject obj, float floorY)
        {
            obj.Y = floorY - obj.Height;
            MovingRoomObject moving = obj as MovingRoomObject;
            if (moving != null)
                moving.FloorLevel = floorY;
            AddObject(obj);
        }

        /// <summary>Takes an object out of the scene (RemovedFromGame runs). Its Room stays set: callers
        /// read it right after removing themselves (Cat.cs).</summary>
        public void RemoveObject(RoomObject obj)
        {
            if (obj == null)
                return;
            PixScene scene = obj.ContainingScene;
            if (scene != null)
                scene.RemoveObject(obj);
        }

        /// <summary>Runs each time the room becomes the current one.</summary>
        public virtual void Start()
        {
        }

        /// <summary>Runs every frame while the room is the current one.</summary>
        public virtual void Update(float secondsElapsed)
        {
        }
    }

    /// <summary>The room's backdrop image, drawn behind everything at the room's corner.</summary>
    internal class RoomBackdrop : PixDrawable
    {
        public RoomBackdrop(Room room, PixImage image) : base(image)
        {
            Room = room;
            X = room.StartX;
            Y = room.StartY;
            Depth = 0.95f;
        }

        public Room Room { get; private set; }
    }
}
