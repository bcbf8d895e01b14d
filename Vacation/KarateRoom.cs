/*
 * Lays rooms end to end along X and drives their lifecycle each frame. AddRoom places a room at
 * the running end of the track and initializes it. UpdateRooms updates every room, picks the one
 * holding the player, drops rooms that are both ended and hidden, and asks the infinite setup for
 * another segment when the track's end nears the screen edge. A room waits until the screen's
 * right edge reaches its start, stays active until that edge comes within 40 scaled pixels of its
 * end, and then ends for good.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PixelEngine;

namespace Vacation
{
    public class KarateRoom
    {
        public static KarateRoom CurrentRoom;
        public static List<KarateRoom> Rooms = new List<KarateRoom>();
        protected bool Ended { get { return ended; } }
        /// <summary>
        /// Initialize positions backdrop without a null check, so this image must be set before
        /// AddRoom; the start and end setters below attach their drawables to
        /// KarateGame.Instance.Scene, so the game must exist first.
        /// </summary>
        public PixImage BackdropImage { get { return backdrop.Image; } set { backdrop = new RoomBackdrop() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.9f }; } }
        public PixImage BackdropEndImage { get { return backdropEnd == null ? null : backdropEnd.Image; } set { backdropEnd = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.89f }; backdropEnd.Scale = KarateGame.PixelScale; backdropEnd.SetScene(KarateGame.Instance.Scene); } }
        public PixImage BackdropEndFrontImage { get { return backdropEndFront == null ? null : backdropEndFront.Image; } set { backdropEndFront = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.10f }; backdropEndFront.Scale = KarateGame.PixelScale; backdropEndFront.SetScene(KarateGame.Instance.Scene); } }
        public PixImage BackdropStartImage { get { return backdropStart == null ? null : backdropStart.Image; } set { backdropStart = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.89f }; backdropStart.Scale = KarateGame.PixelScale; backdropStart.SetScene(KarateGame.Instance.Scene); } }
        public PixImage BackdropStartFrontImage { get { return backdropStartFront == null ? null : backdropStartFront.Image; } set { backdropStartFront = new PixDrawable() { Y = KarateGame.PixelScale * -2, Image = value, Depth = 0.10f }; backdropStartFront.Scale = KarateGame.PixelScale; backdropStartFront.SetScene(KarateGame.Instance.Scene); } }
        public PixImage SkyImage { get { return skyImage; } set { skyImage = value; } }
        public int StartX { get { return startX; } set { startX = value; } }
        public int Width { get { return width; } set { width = value; } }
        static InfiniteRoomSetup infiniteRoomSetup;
        RoomBackdrop backdrop;
        PixDrawable backdropEnd;
        PixDrawable backdropEndFront;
        PixDrawable backdropStart;
        PixDrawable backdropStartFront;
        PixImage skyImage;
        protected int startX;
        protected int width;
        protected bool active;
        bool ended;
        protected bool visible;
        static int currentRoomStart = 0;
        
        /// <summary>
        /// Resets the track to an empty one starting at X 0 and adds the first room; UpdateRooms
        /// relies on the infinite setup created here.
        /// </summary>
        public static void InitalizeRooms()
        {
            Rooms.Clear();
            currentRoomStart = 0;
            InitializeInfinite();
        }
        
        private static void InitializeInfinite()
        {
            infiniteRoomSetup = new InfiniteRoomSetup();
			
			AddRoom(
                new StandardRoom() {
                    Width = KarateGame.PixelScale * 96 * 4,
                    BackdropImage = PixGame.Instance.GetImage("BackdropCourtyard"),
                    BackdropEndImage = PixGame.Instance.GetImage("BackdropInteriorStart"),
                    SpawnCollections = new List<SpawnCollection>()
                }
            );
        }
		
        /// <summary>
        /// Width must be final before this call, since it advances the running start; if PixelScale
        /// were 4, the first courtyard room would span 0 to 1536 and the next would start at 1536.
        /// </summary>
        public static void AddRoom(KarateRoom room)
        {
            room.StartX = currentRoomStart;
            Rooms.Add(room);
            currentRoomStart += room.Width;
            room.Initialize();
        }
        
        public static void UpdateRooms()
        {
            KarateRoom room;
            foreach (KarateRoom r in Rooms)
            {
                room = r;
                room.Update();
                // Both edges are inclusive, so at a shared boundary the later room in the list
                // becomes CurrentRoom.
                if (room.StartX <= KarateGame.Instance.Player.X && room.StartX + room.Width >= KarateGame.Instance.Player.X)
                {
                    CurrentRoom = room;
                }
                if (room.Ended && !room.visible)
                {
                    toDelete.Add(room);
                }
            }
            // Removal is deferred to this second loop because changing Rooms inside the foreach
            // above would throw.
            foreach (KarateRoom r in toDelete)
            {
                room = r;
                Rooms.Remove(room);
            }
            toDelete.Clear();
            // Decide how many more rooms to add.
            if (Rooms.Count > 0 && Rooms[Rooms.Count - 1].StartX + Rooms[Rooms.Count - 1].Width < PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth + KarateGame.PixelScale * 10)
            {
                infiniteRoomSetup.AddSegment();
            }
        }
        
        public static void DrawRooms()
        {
            foreach (KarateRoom room in Rooms)
            {
                room.Draw();
            }
        }
        
        public static int DefaultRoomSize = 15;
        static List<KarateRoom> toDelete = new List<KarateRoom>();
        
        public KarateRoom()
        {
            Width = KarateGame.PixelScale * 96 * DefaultRoomSize;
        }
        
        public virtual void Initialize()
        {
            // The source width is the room width, which RoomBackdrop.Draw uses as its tiling
            // limit; end images are right-aligned to the room end and start images left-aligned to
            // its start.
            backdrop.X = startX;
            backdrop.SrcRectangle = new Rectangle(0, 0, width, (int)backdrop.Height);
            if (backdropEnd != null) backdropEnd.X = startX + width - backdropEnd.Width;
            if (backdropEndFront != null) backdropEndFront.X = startX + width - backdropEndFront.Width;
            if (backdropStart != null) backdropStart.X = startX;
            if (backdropStartFront != null) backdropStartFront.X = startX;
            active = false;
            visible = false;
            ended = false;
        }
        
        public virtual void Update()
        {
            if (ended) return;
            if (!active)
            {
                if (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth >= startX && !(PixGame.Instance.CameraX > startX + Width))
                {
                    active = true;
                    visible = true;
                }
                else
                {
                    return;
                }
            }
            if (active)
            {
                // The room ends once the screen's right edge is within 40 scaled pixels of its
                // end, which stops StandardRoom spawning in it.
                if (PixGame.Instance.CameraX + PixGame.Instance.ScreenWidth > startX + Width - KarateGame.PixelScale * 40)
                {
                    active = false;
                    ended = true;
                }
            }
        }
        
        public virtual void Draw()
        {
            if (!visible) return;
            // Hidden once the camera's left edge passes the room end; together with ended, this
            // lets UpdateRooms delete the room.
            if (PixGame.Instance.CameraX > startX + Width)
            {
                visible = false;
                return;
            }
            backdrop.Draw();
            if (backdropEnd != null) backdropEnd.Draw();
            if (backdropEndFront != null) backdropEndFront.Draw();
            if (backdropStart != null) backdropStart.Draw();
            if (backdropStartFront != null) backdropStartFront.Draw();
        }
    }
}
