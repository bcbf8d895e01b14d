// Plain stand-in for the PlayStation Mobile runtime's input devices. The handheld's buttons are
// read from the desktop keyboard and its touch screen from the mouse (left button), through SDL2:
//
//   arrow keys        d-pad (Left, Up, Right, Down)
//   Z, Enter          Cross
//   X, Backspace      Circle
//   A                 Square
//   S                 Triangle
//   Q                 L
//   W                 R
//   Escape, P         Start
//   Tab               Select
//   left mouse button touch at the pointer (window pixels)
//
// A key press or click shorter than a frame still shows as held for one read.
//
// Tests replace the keyboard with GamePad.SetTestButtons. Without an SDL window, and with no test
// value set, both report nothing pressed.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sce.PlayStation.Core.Input
{
    [Flags]
    public enum GamePadButtons
    {
        None = 0,
        Left = 1 << 0,
        Up = 1 << 1,
        Right = 1 << 2,
        Down = 1 << 3,
        Square = 1 << 4,
        Cross = 1 << 5,
        Circle = 1 << 6,
        Triangle = 1 << 7,
        L = 1 << 8,
        R = 1 << 9,
        Start = 1 << 10,
        Select = 1 << 11,
    }

    /// <summary>
    /// One sample of the pad: the buttons held down.
    /// </summary>
    public struct GamePadData
    {
        public GamePadButtons Buttons;
    }

    public static class GamePad
    {
        // SDL scancodes (SDL_scancode.h) and the button each one holds down.
        private static readonly int[] scancodes = { 80, 82, 79, 81, 29, 40, 88, 27, 42, 4, 22, 20, 26, 41, 19, 43 };
        private static readonly GamePadButtons[] buttons =
        {
            GamePadButtons.Left, GamePadButtons.Up, GamePadButtons.Right, GamePadButtons.Down,
            GamePadButtons.Cross, GamePadButtons.Cross, GamePadButtons.Cross,
            GamePadButtons.Circle, GamePadButtons.Circle,
            GamePadButtons.Square, GamePadButtons.Triangle,
            GamePadButtons.L, GamePadButtons.R,
            GamePadButtons.Start, GamePadButtons.Start,
            GamePadButtons.Select,
        };

        private static GamePadButtons? testButtons;

        /// <summary>
        /// Reads the buttons held now. Only pad 0 exists.
        /// </summary>
        public static GamePadData GetData(int index)
        {
            GamePadData data = new GamePadData();
            if (index != 0)
                return data;

            if (testButtons.HasValue)
            {
                data.Buttons = testButtons.Value;
                return data;
            }

            if (!Sdl.VideoReady)
                return data;

            int numKeys;
            IntPtr state = Sdl.SDL_GetKeyboardState(out numKeys);
            if (state == IntPtr.Zero)
                return data;

            // A key counts while held, and for one read after a press that was already released.
            for (int i = 0; i < scancodes.Length; i++)
            {
                if ((scancodes[i] < numKeys && Marshal.ReadByte(state, scancodes[i]) != 0) || Sdl.WasKeyLatched(scancodes[i]))
                    data.Buttons |= buttons[i];
            }
            Sdl.ClearLatchedKeys();
            return data;
        }

        /// <summary>
        /// For tests: while set, GetData returns these buttons instead of reading the keyboard.
        /// Pass null to go back to the keyboard.
        /// </summary>
        public static void SetTestButtons(GamePadButtons? held)
        {
            testButtons = held;
        }
    }

    /// <summary>
    /// One finger on the screen, in window pixels.
    /// </summary>
    public struct TouchData
    {
        public int ID;
        public float X;
        public float Y;
    }

    public static class Touch
    {
        /// <summary>
        /// The fingers on the screen now: one while the left mouse button is held over the
        /// window, none otherwise. Only device 0 exists.
        /// </summary>
        public static List<TouchData> GetData(int index)
        {
            List<TouchData> touches = new List<TouchData>();
            if (index != 0)
                return touches;

            if (!Sdl.VideoReady)
                return touches;

            // A click counts while held, and for one read after a press that was already released.
            int pressX, pressY;
            bool pressed = Sdl.TakeLatchedMouse(out pressX, out pressY);
            int x, y;
            uint mouseButtons = Sdl.SDL_GetMouseState(out x, out y);
            if (Sdl.SDL_GetMouseFocus() != IntPtr.Zero && (mouseButtons & Sdl.ButtonLeftMask) != 0)
                touches.Add(new TouchData() { ID = 0, X = x, Y = y });
            else if (pressed)
                touches.Add(new TouchData() { ID = 0, X = pressX, Y = pressY });
            return touches;
        }
    }
}
