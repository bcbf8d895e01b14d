using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using Sce.PlayStation.Core.Input;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vacation.Tests
{
    /// <summary>One game for the whole assembly, started as AppMain starts it and run on one thread
    /// (the window's GL context belongs to the thread that made it), plus the few moves tests share.</summary>
    public sealed class GameFixture : IDisposable
    {
        public const GamePadButtons Cross = GamePadButtons.Cross, Circle = GamePadButtons.Circle, Square = GamePadButtons.Square,
            Start = GamePadButtons.Start, Up = GamePadButtons.Up, Down = GamePadButtons.Down, Left = GamePadButtons.Left, Right = GamePadButtons.Right;
        /// <summary>The save of a beaten game with tokens, resumed in the Arcade with no Deiter Jr. at the cabinets.</summary>
        public static readonly string[] ArcadeKeys = { "Intro", "Intro2", "ActOne", "ActTwo", "ActThree", "FixedChess", "BeatGame", "HaveTokens" };

        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private PSMHost host;
        private bool hung;

        public GameFixture()
        {
            System.Environment.SetEnvironmentVariable("PIX_SAVE_DIR", Path.Combine(Path.GetTempPath(), "vacation-tests-" + Guid.NewGuid().ToString("N")));
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            Run(() =>
            {
                int w = 0, h = 0;
                host = new PSMHost();
                host.SetScreenScale(960, ref w, ref h);
                host.StartGame(new VacationGame(w, h, true, false));
            });
        }

        public static PixGame TheGame => PixGame.Instance;
        public static string Top => TheGame.CurrentGameState?.StateName;
        public static VacationPlayer P => InGame.Instance.Player;
        public static string Said => P.TextBubble.Text.Text;
        public static AdventureLib.Room Room(string name) => InGame.Instance.GetRoom(name);
        /// <summary>The first object of a type in the adventure's scene.</summary>
        public static T Find<T>() => InGame.Instance.Player.Scene.Objects.OfType<T>().First();

        /// <summary>Runs a test body on the game's thread; a body still running after two minutes fails,
        /// and so does every later one, since the game thread is stuck in it.</summary>
        public void Run(Action body)
        {
            Assert.False(hung, "the game thread hangs in an earlier test");
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() => { try { body(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            hung = !done.Wait(TimeSpan.FromMinutes(2));
            Assert.False(hung, "the test did not finish within two minutes");
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Runs a test body on the game's thread as the paid game: the test's own call sets the
        /// purchased state, and it is reset afterwards.</summary>
        public void RunPurchased(Action body) => Run(() =>
        {
            AppStore.SetPurchasedForTest(true);
            try { body(); }
            finally { AppStore.SetPurchasedForTest(false); }
        });

        /// <summary>Waits out the game-over screen and leaves the cabinet with Back.</summary>
        public void LeaveArcade()
        {
            Frames(70);
            Press(Circle);
            Assert.Equal("InGame", Top);
        }

        /// <summary>Frames as AppMain's loop runs them (of the given seconds), with the given buttons held.</summary>
        public void Frames(int count, GamePadButtons held = GamePadButtons.None, float seconds = 1 / 30f)
        {
            GamePad.SetTestButtons(held);
            for (int i = 0; i < count; i++)
            {
                Sce.PlayStation.Core.Environment.SystemEvents.CheckEvents();
                host.Update(seconds);
            }
            GamePad.SetTestButtons(GamePadButtons.None);
        }

        /// <summary>A press of one frame, then frames with nothing held.</summary>
        public void Press(GamePadButtons b, int after = 1)
        {
            Frames(1, b);
            Frames(after);
        }

        /// <summary>Holds frames until done or the limit (frames) runs out.</summary>
        public void Until(Func<bool> done, int limit, GamePadButtons held = GamePadButtons.None)
        {
            for (int i = 0; i < limit && !done(); i++) Frames(1, held);
        }

        /// <summary>The adventure restarted on a save holding exactly these keys (written to disk first,
        /// since InGame.Start loads the save).</summary>
        public void NewGame(params string[] keys)
        {
            TheGame.ResumeGame();
            TheGame.PopAllGameStates();
            PixSaveState.Clear();
            foreach (string key in keys) PixSaveState.SetBool(key, true);
            PixSaveState.Save();
            TheGame.SetGameState("InGame");
            Frames(2);
        }

        /// <summary>The Arcade save, with the thanks popup answered.</summary>
        public void NewArcadeGame()
        {
            NewGame(ArcadeKeys);
            Press(Cross);
        }

        /// <summary>Walks the player with the d-pad until its middle is at x (and back, should it overshoot).</summary>
        public void WalkTo(float x)
        {
            Until(() => Math.Abs(P.MidX - x) <= 6, 1500, P.MidX < x ? Right : Left);
            Until(() => Math.Abs(P.MidX - x) <= 6, 1500, P.MidX < x ? Right : Left);
            Frames(1);
            Assert.InRange(P.MidX, x - 10, x + 10);
        }

        /// <summary>Puts the player in a room with its middle at x, standing on the middle floor.</summary>
        public void Place(string room, float x)
        {
            P.Room = Room(room);
            P.ForceStartMoveX = float.MinValue;
            P.ForceEndMoveX = float.MaxValue;
            P.X = x - P.Width / 2;
            P.Y = P.Room.FloorMid - P.Height;
            InGame.Instance.SetRoom(P.Room);
            Frames(1);
        }

        /// <summary>Walks to the cabinet and plays it: its arcade state is on top.</summary>
        public void OpenCabinet<T>(string state) where T : ArcadeCabinet
        {
            WalkTo(Find<T>().MidX);
            Press(Cross);
            Until(() => Top == state, 150);
            Assert.Equal(state, Top);
        }

        /// <summary>Coin in, shoot until something is hit, then "Yes, Quit" to the game over.</summary>
        public void PlayInvadersToGameOver()
        {
            InvaderGame game = InvaderGame.Instance;
            Press(Cross, 30);
            Assert.True(game.InGame);
            for (int i = 0; i < 100 && game.Score == 0; i++) Press(Cross, 5);
            Assert.True(game.Score > 0);
            Press(Circle);
            Assert.Equal("Are you sure you want to quit playing?", game.PopupMessage);
            Press(Square);
            Assert.False(game.InGame);
        }

        /// <summary>One hop up in Badger, once no car is near in the lane above.</summary>
        public void BadgerHop()
        {
            BadgerGame game = BadgerGame.Instance;
            PixEntity p = game.Player;
            Microsoft.Xna.Framework.Rectangle next = p.BoundingBox;
            next.Offset(0, -BadgerGame.LaneSize);
            next.Inflate(24, 0);
            Until(() => !game.Scene.GetCollisionGroup("BadgerCar").Any(c => c.BoundingBox.Intersects(next)), 300);
            Press(Up, 10);
        }

        public void Dispose()
        {
            if (!hung) Run(() => host.Shutdown());
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
