// Part of the replacement of the maker's AdventureLib library, written from the game's callers.
using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// The adventure: one scene holding every room of every zone, the player and the camera. Start
    /// builds a fresh scene (pushed, so it is PixGame's Scene) and an empty room table; the subclass
    /// then builds its rooms and places the player. Stop takes every object out (RemovedFromGame
    /// stops their sounds) and pops the scene. Each frame: the scene updates (the player walks and
    /// acts on the buttons), the player's room follows where the player stands, the current room
    /// updates, then particles, fade, camera and the button prompts. Paused, it stands still.
    /// </summary>
    public class AdventureGameState : PopupGameState
    {
        private static AdventureGameState instance;

        private readonly Dictionary<string, Room> roomsByName = new Dictionary<string, Room>();
        private readonly List<Room> rooms = new List<Room>();
        private readonly Dictionary<string, float> zoneOffsets = new Dictionary<string, float>();
        private const int ZoneSpacingRows = 10;
        private ScreenFade fade;
        private int runCount;
        private float lastSeconds;
        private bool cameraPlaced;

        private readonly HorizontalStack promptStack;
        private readonly DialogButton interactPrompt;
        private readonly DialogButton itemPrompt;

        /// <summary>The scene of the running adventure (null while stopped).</summary>
        protected PixScene scene;
        /// <summary>The root of the adventure's on-screen interface.</summary>
        protected Dock mainDock;

        public AdventureGameState()
            : base(PixGame.Instance.FindImage("MenuNinePatch"))
        {
            instance = this;
            UpdateWhenPaused = false;
            DrawScene = true;

            PixelParticleSystem = new PixelParticleSystem(PixGame.PixelScale, 512);

            mainDock = new Dock();
            Element = mainDock;

            int pad = PixGame.PixelScale * 2;
            promptStack = new HorizontalStack()
            {
                HorizontalAlignment = EHorizontalAlignment.Center,
                VerticalAlignment = EVerticalAlignment.Bottom,
                VerticalPadding = Math.Max(PixGame.Instance.TitleSafeArea.Y, pad),
            };
            interactPrompt = new DialogButton("Interact", "") { HorizontalPadding = pad, Visible = false };
            itemPrompt = new DialogButton("Item", "") { HorizontalPadding = pad, Visible = false };
            promptStack.Children.Add(interactPrompt);
            promptStack.Children.Add(itemPrompt);
            mainDock.Children.Add(promptStack);
        }

        /// <summary>The adventure state (set when it is constructed).</summary>
        public static AdventureGameState Instance
        {
            get { return instance; }
        }

        public AdventurePlayer Player { get; protected set; }

        /// <summary>Square pixel particles drawn in the adventure's scene.</summary>
        public PixelParticleSystem PixelParticleSystem { get; private set; }

        public Room CurrentRoom { get; private set; }

        internal PixScene AdventureScene
        {
            get { return scene; }
        }

        /// <summary>Whether the player's buttons act now (this state on top, no popup, not paused).</summary>
        internal bool TakesPlayerInput
        {
            get { return PixGame.Instance.CurrentGameState == this && !IsPopupShowing && !PixGame.Instance.Paused; }
        }

        // ---- lifecycle ----

        public override void Start()
        {
            base.Start();
            runCount++;

            scene = new AdventureScene();
            PixGame.Instance.PushScene(scene);
            roomsByName.Clear();
            rooms.Clear();
            zoneOffsets.Clear();
            CurrentRoom = null;
            Player = null;
            CameraFocusEntity = null;
            CenterCameraOnEntity = false;
            MoveCameraInstantly = false;
            cameraPlaced = false;

            PixelParticleSystem.Clear();
            PixelParticleSystem.SetScene(scene);

            fade = new ScreenFade(PixColor.Black, 0.001f);
            fade.FadeIn(0);
            scene.AddObject(fade);

            interactPrompt.Visible = false;
            itemPrompt.Visible = false;
        }

        public override void Stop()
        {
            base.Stop();
            runCount++;
            PixelParticleSystem.Clear();
            if (scene != null)
            {
                PixScene old = scene;
                scene = null;
                old.RemoveAllObjects();
                if (PixGame.Instance.Scene == old)
                    PixGame.Instance.PopScene();
            }
        }

        public override void Update(float secondsElapsed)
        {
            lastSeconds = secondsElapsed;
            int run = runCount;
            base.Update(secondsElapsed);
            // A step of the scene may have restarted or stopped this state.
            if (run != runCount || scene == null)
                return;

            FollowPlayer();
            if (CurrentRoom != null)
                CurrentRoom.Update(secondsElapsed);
            if (run != runCount || scene == null)
                return;

            PixelParticleSystem.Update(secondsElapsed);
            UpdateCamera();
            UpdatePrompts();
        }

        public override void DrawImages()
        {
            // The prompts only show while the player's buttons act (not paused, under a menu or popup).
            if ((interactPrompt.Visible || itemPrompt.Visible) && !TakesPlayerInput)
            {
                SetPrompt(interactPrompt, null);
                SetPrompt(itemPrompt, null);
            }
            base.DrawImages();
            if (scene != null)
                PixelParticleSystem.Draw();
        }

        // ---- rooms ----

        internal void RegisterRoom(Room room)
        {
            rooms.Add(room);
        }

        /// <summary>
        /// Zones share grid coordinates but are kept apart in the world so that nothing in one zone
        /// overlaps (collides with, is drawn over) another: the first zone built lies at the world
        /// origin, each further zone ZoneSpacingRows room heights below the one before.
        /// </summary>
        internal float ZoneOffsetY(string zone)
        {
            float offset;
            if (!zoneOffsets.TryGetValue(zone ?? "", out offset))
            {
                offset = zoneOffsets.Count * ZoneSpacingRows * Room.RoomHeight;
                zoneOffsets[zone ?? ""] = offset;
            }
            return offset;
        }

        public void AddRoom(string name, Room room)
        {
            roomsByName[name] = room;
            if (!rooms.Contains(room))
                rooms.Add(room);
        }

        /// <summary>The room added under name, or null.</summary>
        public Room GetRoom(string name)
        {
            Room room;
            return name != null && roomsByName.TryGetValue(name, out room) ? room : null;
        }

        /// <summary>Makes room the current one: its Start runs and its background colour is used. The
        /// player is not moved.</summary>
        public void SetRoom(Room room)
        {
            if (room == null)
                return;
            if (CurrentRoom == null || CurrentRoom.Zone != room.Zone)
                MoveCameraInstantly = true;
            CurrentRoom = room;
            PixGame.Instance.BackgroundColor = room.BackgroundColor;
            room.Start();
        }

        /// <summary>The room of the zone whose rectangle holds (x, y), or null.</summary>
        public Room GetContainingRoom(string zone, float x, float y)
        {
            foreach (Room room in rooms)
            {
                if (room.Zone == zone && x >= room.StartX && x < room.EndX && y >= room.StartY && y < room.EndY)
                    return room;
            }
            return null;
        }

        /// <summary>The player's room follows where the player stands (walking over an exit, riding,
        /// climbing).</summary>
        private void FollowPlayer()
        {
            AdventurePlayer player = Player;
            if (player == null || player.Room == null)
                return;
            Room room = GetContainingRoom(player.Room.Zone, player.MidX, player.Y + player.Height - 1);
            if (room != null && room != player.Room)
                player.Room = room;
            if (player.Room != CurrentRoom)
                SetRoom(player.Room);
        }

        // ---- doors ----

        /// <summary>Links two doors: da at (a.StartX + ax) standing on a.FloorBack + ay, db likewise in b;
        /// doorSound plays when someone passes.</summary>
        public void AddDoor(Room a, Door da, float ax, float ay, Room b, Door db, float bx, float by, string doorSound)
        {
            PlaceDoor(a, da, a.StartX + ax, a.FloorBack + ay);
            PlaceDoor(b, db, b.StartX + bx, b.FloorBack + by);
            Link(da, db, doorSound);
        }

        /// <summary>A door outside leading into an interior, whose door is at its left edge.</summary>
        public void AddDoorToInterior(Room outside, Door outDoor, float x, float y, Room interior, Door inDoor)
        {
            PlaceDoor(outside, outDoor, outside.StartX + x, outside.FloorBack + y);
            PlaceDoor(interior, inDoor, interior.StartX, interior.FloorBack);
            Link(outDoor, inDoor, "OpenDoor");
        }

        /// <summary>As AddDoorToInterior, with the interior's door at its right edge.</summary>
        public void AddDoorToInteriorRight(Room outside, Door outDoor, float x, float y, Room interior, Door inDoor)
        {
            PlaceDoor(outside, outDoor, outside.StartX + x, outside.FloorBack + y);
            PlaceDoor(interior, inDoor, interior.EndX - inDoor.Width, interior.FloorBack);
            Link(outDoor, inDoor, "OpenDoor");
        }

        /// <summary>b is the other side of a's wall: its door is at the mirrored x.</summary>
        public void AddDoorToFlipside(Room a, Door da, float x, float y, Room b, Door db, string doorSound)
        {
            PlaceDoor(a, da, a.StartX + x, a.FloorBack + y);
            PlaceDoor(b, db, b.StartX + Room.RoomWidth - x - db.Width, b.FloorBack + y);
            Link(da, db, doorSound);
        }

        private static void PlaceDoor(Room room, Door door, float x, float floorY)
        {
            door.X = x;
            room.AddObject(door, floorY);
            door.DoorEntityYOffset = room.FloorMid - door.Y;
            room.AddDoorToList(door);
        }

        private static void Link(Door a, Door b, string doorSound)
        {
            a.OtherDoor = b;
            b.OtherDoor = a;
            a.DoorSound = doorSound;
            b.DoorSound = doorSound;
        }

        // ---- camera ----

        /// <summary>The entity the camera follows (within the current room unless CenterCameraOnEntity).</summary>
        public PixEntity CameraFocusEntity { get; set; }
        /// <summary>Centre the camera on CameraFocusEntity on both axes, whatever the room.</summary>
        public bool CenterCameraOnEntity { get; set; }
        /// <summary>The next UpdateCamera jumps instead of easing (then this clears itself).</summary>
        public bool MoveCameraInstantly { get; set; }

        /// <summary>
        /// Moves the camera toward its target: with CenterCameraOnEntity the focus entity's centre;
        /// otherwise the current room, its bottom at the screen's bottom (lowered by CameraYOffset),
        /// centred when the room is narrower than the screen, else following the focus inside it.
        /// </summary>
        public void UpdateCamera()
        {
            if (scene == null)
                return;
            float sw = PixGame.Instance.ScreenWidth, sh = PixGame.Instance.ScreenHeight;
            PixEntity focus = CameraFocusEntity;
            float tx, ty;
            if (CenterCameraOnEntity && focus != null)
            {
                tx = focus.MidX - sw / 2f;
                ty = focus.MidY - sh / 2f;
            }
            else if (CurrentRoom != null)
            {
                Room room = CurrentRoom;
                if (Room.RoomWidth <= sw || focus == null)
                    tx = room.StartX + (Room.RoomWidth - sw) / 2f;
                else
                    tx = PixUtil.Clamp(focus.MidX - sw / 2f, room.StartX, room.EndX - sw);
                ty = room.EndY - sh + room.CameraYOffset;
            }
            else
            {
                return;
            }

            if (MoveCameraInstantly || !cameraPlaced)
            {
                scene.CameraX = tx;
                scene.CameraY = ty;
                MoveCameraInstantly = false;
                cameraPlaced = true;
            }
            else
            {
                float k = Math.Min(1f, lastSeconds * 6f);
                scene.CameraX += (tx - scene.CameraX) * k;
                scene.CameraY += (ty - scene.CameraY) * k;
                if (Math.Abs(tx - scene.CameraX) < 0.5f) scene.CameraX = tx;
                if (Math.Abs(ty - scene.CameraY) < 0.5f) scene.CameraY = ty;
            }
        }

        // ---- fade ----

        /// <summary>1 when the scene is fully shown, exactly 0 when faded to black.</summary>
        public float FadeLevel
        {
            get { return fade != null ? fade.CurrentValue : 1f; }
        }

        /// <summary>From black up to fully shown over the given seconds.</summary>
        public void FadeIn(float seconds)
        {
            if (fade == null)
                return;
            fade.FadeOut(0);
            fade.FadeIn(seconds);
        }

        /// <summary>Down to black (FadeLevel 0) over the given seconds.</summary>
        public void FadeOut(float seconds)
        {
            if (fade != null)
                fade.FadeOut(seconds);
        }

        // ---- store ----

        /// <summary>
        /// Whether entity may go on with an action the trial version leaves out. In the full game:
        /// true. In a trial: false, and for the player the message shows with an offer to buy the
        /// game (the game pauses until the popup is answered).
        /// </summary>
        public bool ShowUpsell(PixEntity entity, string message)
        {
            if (!PixGame.Instance.IsTrialMode)
                return true;
            if (entity != null && !(entity is AdventurePlayer))
                return false;

            bool wasPaused = PixGame.Instance.Paused;
            PixGame.Instance.PauseGame();
            Action resume = () =>
            {
                if (!wasPaused)
                    PixGame.Instance.ResumeGame();
            };
            ShowPopup(message + "\n\nThis is the trial version.\nBuy the full game to play on!",
                new DialogInput { Text = "Buy Full Game", ButtonName = "PurchaseGame", CloseOnInput = true, Action = () => Purchase(resume) },
                new DialogInput { Text = "Not Now", ButtonName = "ContinueOrBack", CloseOnInput = true, Action = resume });
            return false;
        }

        private void Purchase(Action resume)
        {
            string message = AppStore.TryPurchase()
                ? "Thank you for buying the game!"
                : "The purchase could not be completed:\nthe store can't be reached.";
            ShowPopup(message, new DialogInput { Text = "Continue", ButtonName = "ContinueOrBack", CloseOnInput = true, Action = resume });
        }

        // ---- prompts ----

        private void UpdatePrompts()
        {
            AdventurePlayer player = Player;
            bool show = player != null && player.Visible && !player.Frozen && TakesPlayerInput && player.Scene == scene;
            SetPrompt(interactPrompt, show ? player.InteractPrompt : null);
            SetPrompt(itemPrompt, show ? player.ItemPrompt : null);
        }

        private static void SetPrompt(DialogButton button, string text)
        {
            bool visible = text != null;
            if (visible && button.Text != text)
                button.Text = text;
            if (button.Visible != visible)
            {
                button.Visible = visible;
                PixGame.Instance.UserInterface.NeedLayoutUpdate = true;
            }
        }
    }

    /// <summary>The adventure's scene: draws only what belongs to the current room's zone (zones share
    /// world coordinates) plus everything that belongs to no room.</summary>
    internal class AdventureScene : PixPixelScene
    {
        public override void Draw()
        {
            AdventureGameState state = AdventureGameState.Instance;
            string zone = state != null && state.CurrentRoom != null ? state.CurrentRoom.Zone : null;
            foreach (PixObject o in Objects)
            {
                PixDrawable d = o as PixDrawable;
                if (d == null || !d.Visible || !Contains(d))
                    continue;
                if (zone != null)
                {
                    Room room = null;
                    RoomObject ro = d as RoomObject;
                    if (ro != null)
                        room = ro.Room;
                    else if (d is RoomBackdrop)
                        room = ((RoomBackdrop)d).Room;
                    if (room != null && room.Zone != zone)
                        continue;
                }
                d.Draw();
            }
        }
    }
}
