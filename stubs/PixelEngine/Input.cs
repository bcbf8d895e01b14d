// Replaces the maker's PixelEngine library (which is not available): PixInputManager, rebuilt from
// how the game calls it.
//
// Named inputs ("mappings") read the handheld's buttons through the PSM runtime stand-in
// (Sce.PlayStation.Core.Input.GamePad, the keyboard on the desktop) and the on-screen touch buttons
// (TouchButton, DialogButton and subclasses feed their presses to their mapping). Buttons are
// sampled once per frame by Update; every query in that frame sees the same sample.
//
// - WasPressed(name): a button of the mapping went down this frame, or a touch button of it was
//   touched this frame (the press edge, for play).
// - WasClicked(name): a button of the mapping went down this frame, or a touch button of it was
//   tapped and released on it this frame (a completed click, for menus and on-screen buttons).
// - IsDown(name): held now. GetAxis(name): -1..1 from two mappings (MoveUpDown: up is positive).
// - ClearPressed(): no press or click is reported again until the next frame's sample.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Sce.PlayStation.Core.Input;

namespace PixelEngine
{
    public class PixInputManager
    {
        private readonly Dictionary<string, GamePadButtons> mappings = new Dictionary<string, GamePadButtons>();
        private readonly Dictionary<string, string> aliases = new Dictionary<string, string>();
        private readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();

        private GamePadButtons held;
        private GamePadButtons previous;

        private HashSet<string> touchHeld = new HashSet<string>();
        private HashSet<string> touchHeldBefore = new HashSet<string>();
        private readonly HashSet<string> touchClicked = new HashSet<string>();

        private bool cleared;

        public PixInputManager()
        {
        }

        /// <summary>
        /// Frames sampled so far (Update calls).
        /// </summary>
        public int FrameCount { get; private set; }

        /// <summary>
        /// A finger (the left mouse button) is on the screen this frame.
        /// </summary>
        public bool TouchDown { get; private set; }

        /// <summary>
        /// A finger was on the screen in the frame before.
        /// </summary>
        public bool TouchWasDown { get; private set; }

        /// <summary>
        /// Where the finger is, or was last, in screen pixels.
        /// </summary>
        public Vector2 TouchPosition { get; private set; }

        /// <summary>
        /// Samples the pad and the touch screen for this frame (PixGame.Update calls it first).
        /// Touch-button feeds and clicks of the last frame are forgotten.
        /// </summary>
        public void Update(float secondsElapsed)
        {
            FrameCount++;
            cleared = false;

            previous = held;
            held = GamePad.GetData(0).Buttons;

            TouchWasDown = TouchDown;
            List<TouchData> touches = Touch.GetData(0);
            TouchDown = touches.Count > 0;
            if (TouchDown)
                TouchPosition = new Vector2(touches[0].X, touches[0].Y);

            HashSet<string> swap = touchHeldBefore;
            touchHeldBefore = touchHeld;
            touchHeld = swap;
            touchHeld.Clear();
            touchClicked.Clear();
        }

        /// <summary>
        /// The mappings every game of this engine uses: the adventure's controls, the menus' and
        /// dialogs' buttons and the touch-button names. Mappings made before are replaced; aliases
        /// stay. Keys (through the PSM stand-in): arrows = d-pad, Z/Enter = Cross, X/Backspace =
        /// Circle, A = Square, S = Triangle, Escape/P = Start.
        /// </summary>
        public void MapDefaultInputs()
        {
            mappings.Clear();
            axes.Clear();

            // Adventure
            AddMapping("Interact", GamePadButtons.Cross);
            AddMapping("Item", GamePadButtons.Square);
            AddMapping("Pause", GamePadButtons.Start);

            // Directions; the touch buttons of the same names feed them too.
            AddMapping("Left", GamePadButtons.Left);
            AddMapping("Right", GamePadButtons.Right);
            AddMapping("Up", GamePadButtons.Up);
            AddMapping("Down", GamePadButtons.Down);
            AddMapping("ArrowUp", GamePadButtons.Up);
            AddMapping("ArrowDown", GamePadButtons.Down);
            AddAxis("MoveLeftRight", "Left", "Right");
            AddAxis("MoveUpDown", "Down", "Up");

            // Menus and dialogs
            AddMapping("MenuUp", GamePadButtons.Up);
            AddMapping("MenuDown", GamePadButtons.Down);
            AddMapping("MenuBack", GamePadButtons.Circle);
            AddMapping("Continue", GamePadButtons.Cross);
            AddMapping("ContinueOrBack", GamePadButtons.Cross | GamePadButtons.Circle);
            AddMapping("PurchaseGame", GamePadButtons.Square);
            AddMapping("MoreGames", GamePadButtons.Triangle);

            // Skips a cutscene or the logo: Start or any face button (and its touch button).
            AddMapping("Interrupt", GamePadButtons.Start | GamePadButtons.Cross | GamePadButtons.Circle | GamePadButtons.Square | GamePadButtons.Triangle);
        }

        private void AddMapping(string name, GamePadButtons buttons)
        {
            mappings[name] = buttons;
        }

        private void AddAxis(string name, string negativeMapping, string positiveMapping)
        {
            axes[name] = new string[] { negativeMapping, positiveMapping };
        }

        /// <summary>
        /// Makes alias read exactly what existingMapping reads (its buttons and its touch buttons;
        /// a touch button of the alias feeds the same mapping).
        /// </summary>
        public void AddMappingAlias(string alias, string existingMapping)
        {
            if (alias == existingMapping)
                throw new ArgumentException("An input mapping can't be an alias of itself: " + alias);
            aliases[alias] = existingMapping;
        }

        /// <summary>
        /// The mapping a name reads: the name itself or, for an alias, the mapping behind it.
        /// Throws naming the input when nothing maps it.
        /// </summary>
        private string Resolve(string name)
        {
            string resolved = name;
            int hops = 0;
            while (aliases.ContainsKey(resolved) && hops++ < 16)
                resolved = aliases[resolved];
            if (!mappings.ContainsKey(resolved))
                throw new KeyNotFoundException("PixInputManager: no input mapping named \"" + name + "\".");
            return resolved;
        }

        public bool IsDown(string name)
        {
            string mapping = Resolve(name);
            return (held & mappings[mapping]) != 0 || touchHeld.Contains(mapping);
        }

        public bool WasPressed(string name)
        {
            string mapping = Resolve(name);
            if (cleared)
                return false;
            return (held & ~previous & mappings[mapping]) != 0
                || (touchHeld.Contains(mapping) && !touchHeldBefore.Contains(mapping));
        }

        public bool WasClicked(string name)
        {
            string mapping = Resolve(name);
            if (cleared)
                return false;
            return (held & ~previous & mappings[mapping]) != 0 || touchClicked.Contains(mapping);
        }

        /// <summary>
        /// -1..1 along a named axis: MoveLeftRight (right positive) or MoveUpDown (up positive).
        /// </summary>
        public float GetAxis(string axis)
        {
            string[] pair;
            if (!axes.TryGetValue(axis, out pair))
                throw new KeyNotFoundException("PixInputManager: no input axis named \"" + axis + "\".");
            float value = 0;
            if (IsDown(pair[1]))
                value += 1;
            if (IsDown(pair[0]))
                value -= 1;
            return value;
        }

        /// <summary>
        /// Whether any start or skip input came this frame: Start, a face button, or the
        /// "Interrupt" touch button.
        /// </summary>
        public bool GetInitialInput()
        {
            return WasClicked("Interrupt");
        }

        /// <summary>
        /// Discards this frame's presses and clicks so that nothing else reads them again.
        /// </summary>
        public void ClearPressed()
        {
            cleared = true;
        }

        /// <summary>
        /// True when a pad (the keyboard here) is the main input; false on a touch-only device.
        /// </summary>
        public bool UseControllerAsPrimaryInput()
        {
            return !PixGameBase.IsTouchOnly;
        }

        /// <summary>
        /// For on-screen buttons: the named input's touch button is held this frame.
        /// </summary>
        public void FeedTouchHeld(string name)
        {
            touchHeld.Add(Resolve(name));
        }

        /// <summary>
        /// For on-screen buttons: the named input's touch button was tapped and released on it
        /// this frame, which counts as a click of the input.
        /// </summary>
        public void FeedTouchClick(string name)
        {
            touchClicked.Add(Resolve(name));
        }

        /// <summary>
        /// A short label for the key that drives an input, for on-screen button glyphs ("Z",
        /// "Esc"...); empty for an input with no button.
        /// </summary>
        public string GetInputLabel(string name)
        {
            GamePadButtons buttons = mappings[Resolve(name)];
            for (int i = 0; i < LabelOrder.Length; i++)
            {
                if ((buttons & LabelOrder[i]) != 0)
                    return Labels[i];
            }
            return "";
        }

        // The buttons in the order GetInputLabel prefers them, and their keys' labels (on-screen
        // buttons ask every frame).
        private static readonly GamePadButtons[] LabelOrder =
        {
            GamePadButtons.Cross, GamePadButtons.Circle, GamePadButtons.Square, GamePadButtons.Triangle,
            GamePadButtons.Start, GamePadButtons.Select, GamePadButtons.L, GamePadButtons.R,
            GamePadButtons.Up, GamePadButtons.Down, GamePadButtons.Left, GamePadButtons.Right,
        };
        private static readonly string[] Labels = { "Z", "X", "A", "S", "Esc", "Tab", "Q", "W", "Up", "Down", "Left", "Right" };
    }
}
