// Plain stand-in for the PlayStation Mobile runtime's system event pump. On the handheld,
// SystemEvents.CheckEvents() lets the OS deliver its events to the app; here it drains the SDL2
// event queue of the MonoGame window and reports the two events the host cares about.

using System;
using System.Runtime.InteropServices;

namespace Sce.PlayStation.Core.Environment
{
    public static class SystemEvents
    {
        // SDL_Event is a 56-byte union; 64 bytes leaves room.
        private static readonly IntPtr eventBuffer = Marshal.AllocHGlobal(64);

        /// <summary>
        /// Raised when the window is closed (SDL_QUIT).
        /// </summary>
        public static event Action ExitRequested;

        /// <summary>
        /// Raised when the window loses the input focus.
        /// </summary>
        public static event Action FocusLost;

        /// <summary>
        /// Pumps and drains the window's event queue (which also refreshes the keyboard and mouse
        /// state that GamePad and Touch read, and notes key and mouse presses so that a tap shorter
        /// than a frame is still seen once), then raises FocusLost and ExitRequested for what it
        /// saw. Does nothing when no SDL window exists.
        /// </summary>
        public static void CheckEvents()
        {
            if (!Sdl.VideoReady)
                return;

            bool quit = false;
            bool focusLost = false;

            while (Sdl.SDL_PollEvent(eventBuffer) == 1)
            {
                uint type = (uint)Marshal.ReadInt32(eventBuffer, 0);
                if (type == Sdl.EventQuit)
                {
                    quit = true;
                }
                else if (type == Sdl.EventWindow)
                {
                    // SDL_WindowEvent: type, timestamp, windowID (3 x Uint32), then the event byte.
                    if (Marshal.ReadByte(eventBuffer, 12) == Sdl.WindowEventFocusLost)
                        focusLost = true;
                }
                else if (type == Sdl.EventKeyDown)
                {
                    // SDL_KeyboardEvent: type, timestamp, windowID, 4 bytes, then the scancode.
                    Sdl.LatchKey(Marshal.ReadInt32(eventBuffer, 16));
                }
                else if (type == Sdl.EventMouseButtonDown)
                {
                    // SDL_MouseButtonEvent: type, timestamp, windowID, which, button byte (+3), x, y.
                    if (Marshal.ReadByte(eventBuffer, 16) == Sdl.ButtonLeft)
                        Sdl.LatchMouse(Marshal.ReadInt32(eventBuffer, 20), Marshal.ReadInt32(eventBuffer, 24));
                }
            }

            if (focusLost && FocusLost != null)
                FocusLost();

            if (quit && ExitRequested != null)
                ExitRequested();
        }
    }
}
