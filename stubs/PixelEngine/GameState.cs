// Part of the replacement of the maker's PixelEngine library, written from the game's callers.
using System;
using System.Collections.Generic;

namespace PixelEngine
{
    /// <summary>
    /// A game state, registered by name with PixGame.AddGameState and run from PixGame's state stack.
    /// Each frame the top state gets HandleInput (also while the game is paused, so popups stay
    /// interactive), then the running states get Update unless the game is paused and their
    /// UpdateWhenPaused is false. base.Update updates the scenes this state pushed (PushScene during its
    /// Start or while it is the top state), so a state that is not updated freezes its scenes.
    /// </summary>
    public class GameState
    {
        public GameState()
        {
            UpdateWhenPaused = true;
        }

        /// <summary>The name it was registered under (set by AddGameState).</summary>
        public string StateName { get; internal set; }

        /// <summary>Whether the state is on the stack (started and not stopped).</summary>
        public bool IsActive
        {
            get { return PixGame.Instance != null && PixGame.Instance.IsStateActive(this); }
        }

        /// <summary>Whether Update runs while PixGame is paused. Default true.</summary>
        public bool UpdateWhenPaused { get; set; }

        public PixInputManager InputManager { get { return PixGameBase.InputManager; } }

        public virtual void Start()
        {
        }

        public virtual void Stop()
        {
        }

        /// <summary>Updates the scenes this state owns.</summary>
        public virtual void Update(float secondsElapsed)
        {
            if (PixGame.Instance != null) PixGame.Instance.UpdateScenesOwnedBy(this, secondsElapsed);
        }

        /// <summary>Draws extras after the scene stack (the scenes themselves are drawn by PixGame).</summary>
        public virtual void DrawImages()
        {
        }

        /// <summary>Called on the top state each frame before Update, also while paused (check
        /// PixGame.Instance.Paused where gameplay input must stop).</summary>
        public virtual void HandleInput(PixInputManager inputManager)
        {
        }
    }

    public partial class PixGame
    {
        private class StateEntry
        {
            public string Name;
            public GameState State;
            public bool UpdateBelow;
        }

        private class SceneEntry
        {
            public PixScene Scene;
            public GameState Owner;
        }

        private readonly Dictionary<string, GameState> gameStates = new Dictionary<string, GameState>();
        private readonly List<StateEntry> stateStack = new List<StateEntry>();
        private readonly List<SceneEntry> sceneStack = new List<SceneEntry>();

        public void AddGameState(string name, GameState state)
        {
            if (state == null) throw new ArgumentNullException("state");
            gameStates[name] = state;
            state.StateName = name;
        }

        public GameState GetGameState(string name)
        {
            GameState state;
            return name != null && gameStates.TryGetValue(name, out state) ? state : null;
        }

        private GameState RequireState(string name)
        {
            GameState state = GetGameState(name);
            if (state == null) throw new KeyNotFoundException("PixelEngine: no game state named '" + name + "' was added");
            return state;
        }

        /// <summary>The state on top of the stack (the one that gets input), or null.</summary>
        public GameState CurrentGameState
        {
            get { return stateStack.Count > 0 ? stateStack[stateStack.Count - 1].State : null; }
        }

        /// <summary>The states on the stack, bottom first (a copy).</summary>
        public IList<GameState> ActiveGameStates
        {
            get { return stateStack.ConvertAll(e => e.State).ToArray(); }
        }

        internal bool IsStateActive(GameState state)
        {
            return stateStack.Exists(e => e.State == state);
        }

        /// <summary>Replaces the top state: the top one is stopped and the named one started. Setting the
        /// state that is on top restarts it (Stop, then Start).</summary>
        public void SetGameState(string name)
        {
            GameState state = RequireState(name);
            if (stateStack.Count > 0)
            {
                StateEntry top = stateStack[stateStack.Count - 1];
                stateStack.RemoveAt(stateStack.Count - 1);
                top.State.Stop();
            }
            RemoveFromStack(state);
            StartState(name, state, false);
        }

        /// <summary>Pushes a state over the current one, which stays on the stack (not stopped) and is still
        /// drawn but not updated.</summary>
        public void PushGameState(string name)
        {
            PushGameState(name, false);
        }

        /// <summary>Pushes a state over the current one, which is not stopped and is still drawn;
        /// updateBelow says whether the states below keep being updated. A state already on the stack
        /// is stopped and taken out first, so pushing the top state restarts it.</summary>
        public void PushGameState(string name, bool updateBelow)
        {
            GameState state = RequireState(name);
            RemoveFromStack(state);
            StartState(name, state, updateBelow);
        }

        /// <summary>Stops the top state; the one below becomes the top again (it is not restarted).</summary>
        public void PopGameState()
        {
            if (stateStack.Count == 0) return;
            StateEntry top = stateStack[stateStack.Count - 1];
            stateStack.RemoveAt(stateStack.Count - 1);
            top.State.Stop();
        }

        /// <summary>Stops every state, top first.</summary>
        public void PopAllGameStates()
        {
            while (stateStack.Count > 0) PopGameState();
        }

        private void RemoveFromStack(GameState state)
        {
            int i = stateStack.FindIndex(e => e.State == state);
            if (i < 0) return;
            stateStack.RemoveAt(i);
            state.Stop();
        }

        private void StartState(string name, GameState state, bool updateBelow)
        {
            stateStack.Add(new StateEntry { Name = name, State = state, UpdateBelow = updateBelow });
            state.Start();
        }

        /// <summary>HandleInput on the top state, then Update on the running states (bottom first): the top
        /// one and, while a state was pushed with updateBelow, the ones under it.</summary>
        private void UpdateGameStates(float secondsElapsed)
        {
            if (stateStack.Count == 0) return;
            StateEntry top = stateStack[stateStack.Count - 1];
            top.State.HandleInput(InputManager);

            List<StateEntry> running = new List<StateEntry>();
            for (int i = stateStack.Count - 1; i >= 0; i--)
            {
                running.Insert(0, stateStack[i]);
                if (!stateStack[i].UpdateBelow) break;
            }
            foreach (StateEntry e in running)
            {
                if (!stateStack.Contains(e)) continue;
                if (Paused && !e.State.UpdateWhenPaused) continue;
                e.State.Update(secondsElapsed);
            }
        }

        // ---- scene stack ----

        /// <summary>The top scene, or null.</summary>
        public PixScene Scene
        {
            get { return sceneStack.Count > 0 ? sceneStack[sceneStack.Count - 1].Scene : null; }
        }

        /// <summary>The scenes on the stack, bottom first (a copy).</summary>
        public IList<PixScene> Scenes
        {
            get { return sceneStack.ConvertAll(e => e.Scene).ToArray(); }
        }

        /// <summary>Pushes a scene; it is owned (updated through base.Update) by the state on top of the
        /// state stack at this time, which is the state being started when called from Start.</summary>
        public void PushScene(PixScene scene)
        {
            if (scene == null) throw new ArgumentNullException("scene");
            sceneStack.RemoveAll(e => e.Scene == scene);
            sceneStack.Add(new SceneEntry { Scene = scene, Owner = CurrentGameState });
        }

        public void PopScene()
        {
            if (sceneStack.Count > 0) sceneStack.RemoveAt(sceneStack.Count - 1);
        }

        internal void UpdateScenesOwnedBy(GameState state, float secondsElapsed)
        {
            foreach (SceneEntry e in sceneStack.ToArray())
            {
                if (e.Owner == state && sceneStack.Contains(e)) e.Scene.Update(secondsElapsed);
            }
        }

        private void UpdateUnownedScenes(float secondsElapsed)
        {
            if (Paused) return;
            foreach (SceneEntry e in sceneStack.ToArray())
            {
                if ((e.Owner == null || !IsStateActive(e.Owner)) && sceneStack.Contains(e)) e.Scene.Update(secondsElapsed);
            }
        }

        private PixScene RequireScene()
        {
            PixScene s = Scene;
            if (s == null) throw new InvalidOperationException("PixelEngine: no scene has been pushed (PushScene)");
            return s;
        }

        public void AddObject(PixObject o)
        {
            RequireScene().AddObject(o);
        }

        public void RemoveObject(PixObject o)
        {
            PixScene s = Scene;
            if (s != null) s.RemoveObject(o);
        }

        public PixEntity FindClosest(PixEntity from, string collisionGroup, float maxDistance)
        {
            PixScene s = Scene;
            return s == null ? null : s.FindClosest(from, collisionGroup, maxDistance);
        }

        public IEnumerable<PixEntity> GetCollisionGroup(string group)
        {
            PixScene s = Scene;
            return s == null ? new PixEntity[0] : s.GetCollisionGroup(group);
        }

        public float CameraX
        {
            get { PixScene s = Scene; return s == null ? 0 : s.CameraX; }
            set { RequireScene().CameraX = value; }
        }

        public float CameraY
        {
            get { PixScene s = Scene; return s == null ? 0 : s.CameraY; }
            set { RequireScene().CameraY = value; }
        }

        public float CameraDX
        {
            get { PixScene s = Scene; return s == null ? 0 : s.CameraDX; }
            set { RequireScene().CameraDX = value; }
        }
    }
}
