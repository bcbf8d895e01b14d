/*
 * Checks gameplay rules end to end by driving the real game through the shared GameFixture. Each
 * test runs inside g.Run or g.RunPurchased and sets up play with NewGame or NewArcadeGame. It then
 * moves the player with Place or WalkTo, feeds button presses and frame counts, and asserts on
 * objects, rooms, save keys and spoken text reached through the fixture's static helpers P, Said,
 * Room and Find. All tests change the one game the fixture holds, so the class sits in the "Game"
 * collection, which keeps xUnit from running them in parallel. PixelRow renders the current scene
 * offscreen so draw order can be checked by colour.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static Vacation.Tests.GameFixture;

namespace Vacation.Tests
{
    /// <summary>The rules the jobs rest on, each group through the game's own classes.</summary>
    [Collection("Game")]
    public class RuleTests
    {
        /// <summary>
        /// xUnit hands the same fixture to every test in the collection, so changes a test does not
        /// undo carry into later tests; the finally blocks in the depth and pool tests exist for
        /// that reason.
        /// </summary>
        private readonly GameFixture g;
        public RuleTests(GameFixture g) { this.g = g; }

        [Fact]
        public void LockableDoor_LockedUntilItsKeyIsUsed_UnlockIsSaved_OtherDoorsStayLocked() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2");
            LinenClosetKey key = Find<LinenClosetKey>();
            // The key starts inside the bed, so after Square takes it the bed must be left empty.
            Bed bed = (Bed)key.Container;
            g.Place("HotelRooms1", key.MidX);
            g.Press(Square);
            Assert.Same(key, P.Item);
            Assert.Null(bed.Item);

            var hall = Room("HotelHallway2");
            var closet = hall.Doors.OfType<LockableDoor>().Single(d => d.Key == "Key");
            // Doors[0] is taken to be a locked door other than the closet; Cross there must only
            // print the refusal and leave the player in the hallway.
            g.Place("HotelHallway2", hall.Doors[0].MidX);
            g.Press(Cross);
            Assert.Equal("It's locked.", Said);
            Assert.Same(hall, P.Room);

            // With no key used yet, Cross at the closet must also fail; Square then spends the
            // held key, and only after that does Cross lead into HotelRooms2.
            g.Place("HotelHallway2", closet.MidX);
            g.Press(Cross);
            Assert.Same(hall, P.Room);
            g.Press(Square);
            Assert.False(closet.Locked);
            Assert.Null(P.Item);
            g.Press(Cross);
            Assert.Same(Room("HotelRooms2"), P.Room);

            // Resetting to InGame rebuilds the game from the save state (the state-stack test
            // shows it even replaces the player), so the door is looked up afresh; it must stay
            // unlocked, and the key must not come back.
            TheGame.SetGameState("InGame");
            g.Frames(2);
            Assert.True(PixSaveState.HasKey("LinenClosetDoor"));
            Assert.False(Room("HotelHallway2").Doors.OfType<LockableDoor>().Single(d => d.Key == "Key").Locked);
            Assert.Empty(P.Scene.Objects.OfType<LinenClosetKey>());
        });

        [Fact]
        public void ItemContainer_HandsItemOverBothWays_RefusesWhileInUse_DropLandsAtFeet() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2");
            NeighborTanning neighbor = NeighborTanning.Instance;
            InventoryItem lotion = neighbor.Item;
            g.Place("Beach", lotion.MidX);
            g.Press(Square);
            Assert.Same(lotion, P.Item);
            Assert.Null(neighbor.Item);
            Assert.Null(lotion.Container);
            Assert.False(P.Scene.Contains(lotion));

            // Square with the lotion in hand returns it, and it is reattached so its bottom edge
            // sits at the neighbour's Y plus ItemYOffset.
            g.Press(Square);
            Assert.Null(P.Item);
            Assert.Same(lotion, neighbor.Item);
            Assert.Same(neighbor, lotion.Container);
            Assert.Equal(neighbor.Y + neighbor.ItemYOffset, lotion.Y + lotion.Height);

            // Waits up to 150 frames for the neighbour to start using the lotion; while he does,
            // Square must refuse and leave the item with him.
            g.Until(() => neighbor.GettingLotion, 150);
            g.Press(Square);
            Assert.Equal("He's using it!", Said);
            Assert.Null(P.Item);
            Assert.Same(lotion, neighbor.Item);

            g.Until(() => !neighbor.GettingLotion, 150);
            // Takes the lotion again once he is done, then walks 30 scaled pixels away so the next
            // press is not a hand-back but a drop on the Beach at the player's feet.
            g.Press(Square);
            g.WalkTo(P.MidX + 30 * PixGame.PixelScale);
            g.Press(Square, 30);
            Assert.Null(P.Item);
            Assert.Same(Room("Beach"), lotion.Room);
            Assert.Equal(P.Y + P.Height, lotion.Y + lotion.Height, 1f);
        });

        [Fact]
        public void SayText_ChainRunsEachLineForItsTime_SilentTimer_NewLineReplacesChain() => g.Run(() =>
        {
            g.NewGame("Intro");
            // Frame counts add up from NewGame: line one shows at 58, line two at 58+105=163, line
            // three at 238 with the player frozen, and by 298 the player is free and silent.
            g.Frames(58);
            Assert.Equal("Everyone took off to\ndo their own thing.", Said);
            g.Frames(105);
            Assert.Equal("Maybe I'll find a\ngood spot by the beach.", Said);
            g.Frames(75);
            Assert.Equal("And something to read.", Said);
            Assert.True(P.Frozen);
            g.Frames(60);
            Assert.False(P.Frozen);
            Assert.False(P.Speaking);

            // ActOne opens with a silent timer: at frame 100 the player counts as speaking with
            // empty text and stays frozen; 60 frames later the sigh line appears and movement
            // returns.
            g.NewGame("Intro", "Intro2", "ActOne");
            g.Frames(100);
            Assert.True(P.Speaking);
            Assert.Equal("", Said);
            Assert.True(P.Frozen);
            g.Frames(60);
            Assert.Equal("<sigh>\nWhat's that ruckus?", Said);
            Assert.False(P.Frozen);

            g.NewGame("Intro");
            // A direct SayText replaces the running intro chain, so the second intro line due at
            // frame 163 never shows; after 165 frames the bubble is empty while the player is
            // still frozen.
            P.SayText("Hi.");
            Assert.Equal("Hi.", Said);
            g.Frames(165);
            Assert.Equal("", Said);
            Assert.True(P.Frozen);
        });

        [Fact]
        public void SayText_BubbleShowsWhereTheSpeakerStands_VendorCarriedToMainStreet2ByTheTruck() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2", "ActOne", "FixedChess", "ActTwo", "ActThree", "BrotherDroppedIceCream");
            IceCreamTruck truck = IceCreamTruck.Instance;
            // Waits up to 300 frames for the truck to stop before standing at it and triggering
            // the speaker directly.
            g.Until(() => !truck.Moving, 300);
            g.Place("MainStreet2", truck.MidX);
            Find<IceCreamTruckSpeaker>().Interact(P);
            g.Frames(155);
            IceCreamVendor vendor = IceCreamVendor.Instance;
            // After 155 frames the vendor's line is in its bubble, the truck has reached
            // MainStreet2, and the vendor can speak there.
            Assert.Equal("Speaker's acting up again.\nOh, well...", vendor.TextBubble.Text.Text);
            Assert.Same(Room("MainStreet2"), truck.Room);
            Assert.True(vendor.CanSpeak());
        });

        [Fact]
        public void StateStack_PushedStateFreezesTheOneBelow_PopResumesIt_SetRestartsIt() => g.Run(() =>
        {
            g.NewArcadeGame();
            Cloud cloud = Find<Cloud>();
            VacationPlayer player = P;
            // Opening the cabinet pushes Badger above InGame; 30 frames of held Left must move
            // neither the cloud nor the player below.
            g.OpenCabinet<CabinetBadger>("Badger");
            Assert.Equal(new[] { "InGame", "Badger" }, TheGame.ActiveGameStates.Select(s => s.StateName));
            float cloudX = cloud.X, playerX = P.X;
            g.Frames(30, Left);
            Assert.Equal(cloudX, cloud.X);
            Assert.Equal(playerX, P.X);

            // Circle pops Badger: the same player object resumes, and within 5 frames the cloud
            // moves again.
            g.Press(Circle);
            Assert.Equal("InGame", Top);
            Assert.Same(player, P);
            g.Frames(5);
            Assert.NotEqual(cloudX, cloud.X);

            // Setting a state, unlike popping, clears the stack to InGame alone and builds a new
            // player.
            TheGame.SetGameState("InGame");
            Assert.NotSame(player, P);
            Assert.Equal(new[] { "InGame" }, TheGame.ActiveGameStates.Select(s => s.StateName));
        });

        [Fact]
        public void Depth_SmallerDepthDrawsInFront() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2");
            // Stands 35 scaled pixels into the hallway and lets 65 frames pass so the player is
            // drawn there before pixels are sampled.
            g.Place("HotelHallway1", Room("HotelHallway1").StartX + 35 * PixGame.PixelScale);
            g.Frames(65);
            var room = P.Room;
            // The sprite sample is taken about halfway through its pixel array, three pixels on;
            // the wall sample is the hallway image at the player's midpoint relative to the room
            // start. The two must differ or the depth checks prove nothing.
            Color girl = P.Image.GetPixels()[P.Image.Width * P.Image.Height / 2 + 3];
            Color wall = TheGame.GetImage("HotelHallway").GetPixels()[(int)(P.MidY - room.StartY) * TheGame.GetImage("HotelHallway").Width + (int)(P.MidX - room.StartX)];
            Assert.NotEqual(girl, wall);
            Assert.Equal(girl, PixelAt(P.MidX, P.MidY));
            try
            {
                // At depth 0.3 the girl covers the wall; at 0.97 the wall covers her, so a smaller
                // depth draws in front. The finally block restores 0.3 for later tests.
                P.Depth = 0.97f;
                Assert.Equal(wall, PixelAt(P.MidX, P.MidY));
            }
            finally { P.Depth = 0.3f; }
        });

        /// <summary>The colour the game draws at a world point of the top scene.</summary>
        private static Color PixelAt(float x, float y) => PixelRow(x, y, 1)[0];

        /// <summary>The colours the game draws along a row of world points of the top scene, from x on.</summary>
        internal static Color[] PixelRow(float x, float y, int width)
        {
            // Renders one frame into an offscreen target the size of the screen, sets the back
            // buffer again with null, and then reads the pixels. The using block disposes the
            // target afterwards.
            GraphicsDevice device = TheGame.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, TheGame.ScreenWidth, TheGame.ScreenHeight))
            {
                device.SetRenderTarget(target);
                TheGame.DrawImages();
                TheGame.PresentDraws();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[width];
                // World points turn into target pixels by subtracting the camera, for example x
                // 350 with CameraX 200 reads column 150; the row of width pixels must fit inside
                // the target.
                target.GetData(0, new Rectangle((int)(x - TheGame.Scene.CameraX), (int)(y - TheGame.Scene.CameraY), width, 1), pixels, 0, width);
                return pixels;
            }
        }

        [Fact]
        public void Collision_CabinetRemarkOnOverlapOnly_ShotHitsFirstInvaderItTouches() => g.RunPurchased(() =>
        {
            g.NewArcadeGame();
            CabinetFaceInvaders cabinet = Find<CabinetFaceInvaders>();
            // One pixel past the cabinet's right edge there is no overlap and no remark; stepping
            // 2 pixels left overlaps it, which saves the key and says the line.
            P.X = cabinet.BoundingBox.Right + 1;
            g.Frames(2);
            Assert.False(PixSaveState.HasKey("PlayerComplainedAboutGames"));
            P.X -= 2;
            g.Frames(1);
            Assert.True(PixSaveState.HasKey("PlayerComplainedAboutGames"));
            Assert.StartsWith("All these games", Said);

            g.OpenCabinet<CabinetFaceInvaders>("Invaders");
            InvaderGame game = InvaderGame.Instance;
            g.Press(Cross, 30);
            // Picks the topmost, then leftmost, invader as the target.
            PixEntity target = game.Scene.GetCollisionGroup("Invader").OrderBy(i => i.Y).ThenBy(i => i.X).First();
            InvaderShot shot = game.Shot;
            // The shot is centred under the target one pixel below it, with DY zero so it only
            // moves when the test moves it; the first frame must not count a hit.
            shot.X = target.MidX - shot.Width / 2;
            shot.Y = target.Y + target.Height + 1;
            shot.DY = 0;
            game.Scene.AddObject(shot);
            g.Frames(1);
            Assert.Equal(0, game.Score);
            Assert.True(shot.Active);
            // Raising the shot 2 pixels makes it overlap; the hit scores 30, deactivates the shot
            // and removes that invader from the group.
            shot.Y -= 2;
            g.Frames(1);
            Assert.Equal(30, game.Score);
            Assert.False(shot.Active);
            Assert.DoesNotContain(target, game.Scene.GetCollisionGroup("Invader"));
        });

        [Fact]
        public void Walk_OverAnExitIntoTheRoomBeside_NotPastTheRoomsOwnBounds_HeldAtAnEdgeAtEveryStep() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2", "ActOne", "FixedChess", "ActTwo", "ActThree");
            BrotherIceCream brother = Find<BrotherIceCream>();
            g.Until(() => PixSaveState.HasKey("BrotherDroppedIceCream"), 900);
            Assert.Same(Room("Beach"), brother.Room);
            // The brother waits 20 scaled pixels short of the Beach's EndX; sending him to StartX
            // is held to the room's StartMoveX.
            Assert.Equal(Room("Beach").EndX - 20 * PixGame.PixelScale, brother.X);
            brother.GoToX(Room("Beach").StartX);
            Assert.Equal(Room("Beach").StartMoveX, brother.DestinationX);

            g.Until(() => P.CanMove, 90);
            var street = Room("MainStreet2");
            // Starts 100 pixels short of MainStreet2's EndX and pushes Right for 20 frames; the
            // player stays in the room with the right edge resting exactly on EndX.
            g.Place("MainStreet2", street.EndX - 100);
            g.Frames(20, Right, 0.1f);
            Assert.Same(street, P.Room);
            Assert.Equal(street.EndX, P.X + P.Width);
        });

        [Fact]
        public void RandomBucket_EachRoundDrawsEveryEntryByItsWeight_ThenRefills() => g.Run(() =>
        {
            // Weights 2 and 1 give three entries per round, so every three draws hold two Flowers
            // and one Oranges; four rounds show the bucket refilling each time.
            RoomPoolBucket bucket = new RoomPoolBucket().Add(Flowers.Pool, 2).Add(Oranges.Pool, 1);
            for (int round = 0; round < 4; round++)
            {
                var draws = new[] { bucket.Choose(), bucket.Choose(), bucket.Choose() };
                Assert.Equal(2, draws.Count(p => p == Flowers.Pool));
                Assert.Equal(1, draws.Count(p => p == Oranges.Pool));
            }
        });

        [Fact]
        public void Pool_RemovedObjectReturns_AndIsInitializedWhenObtainedAgain() => g.Run(() =>
        {
            // Empties the pool first, so afterwards the only free object can be the one the scene
            // returns when it is removed; finally gives everything back.
            var taken = Enumerable.Range(0, Flowers.Pool.FreeCount).Select(_ => Flowers.Pool.ObtainObject()).ToList();
            try
            {
                Flowers flowers = Flowers.Pool.ObtainObject();
                PixScene scene = new PixPixelScene();
                scene.AddObject(flowers);
                scene.RemoveObject(flowers);
                // Removal marks the flowers Broken and frees them, and obtaining them again resets
                // Broken.
                Assert.True(flowers.Broken);
                Assert.Equal(1, Flowers.Pool.FreeCount);
                Assert.Same(flowers, Flowers.Pool.ObtainObject());
                Assert.False(flowers.Broken);
                taken.Add(flowers);
            }
            finally { taken.ForEach(Flowers.Pool.ReleaseObject); }
        });

        [Fact]
        public void PlaySequence_PlayOnceReturnsToThePreviousSequence_EvenWhenRestarted() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2", "ActOne", "FixedChess");
            g.Place("Beach-2", Radio.Instance.MidX);
            PixAnimation parrot = Parrot.Instance.Animation;
            Assert.Equal("BobToMusic", parrot.CurrentSequence.Name);
            g.Press(Cross);
            Assert.Equal("Ow!", Said);
            Assert.Equal("Peck", parrot.CurrentSequence.Name);
            // Cross again 6 frames into Peck restarts it, and 8 frames later Peck is still
            // showing; 10 frames after that it falls back to BobToMusic, not to Peck.
            g.Frames(6);
            g.Press(Cross);
            g.Frames(8);
            Assert.Equal("Peck", parrot.CurrentSequence.Name);
            g.Frames(10);
            Assert.Equal("BobToMusic", parrot.CurrentSequence.Name);
        });

        [Fact]
        public void HiScoreTable_TieRanksAboveOlder_BelowLastIsDropped_TableSurvivesReload() => g.Run(() =>
        {
            g.NewGame("Intro", "Intro2");
            KarateGame game = KarateGame.Instance;
            game.AddScore(820, "TIE", true);
            game.AddScore(100, "LOW", true);
            game.AddScore(5000, "TOP", true);
            // The table keeps five rows: TIE 820 ranks above the older SLP 820, LOW 100 falls
            // below the last row and is dropped, and TOP leads.
            string[] expected = { "TOP 5000 True", "DJR 2250 False", "MWO 1000 False", "TIE 820 True", "SLP 820 False" };
            Assert.Equal(expected, game.HiScores.Select(s => s.Name + " " + s.Score + " " + s.IsPlayerScore));

            // Wipes the in-memory table and save state and then reloads from storage; the same
            // rows must return after the game state is rebuilt.
            Array.Clear(game.HiScores);
            PixSaveState.Clear();
            PixSaveState.Load();
            TheGame.SetGameState("InGame");
            Assert.Equal(expected, game.HiScores.Select(s => s.Name + " " + s.Score + " " + s.IsPlayerScore));
        });
    }
}
