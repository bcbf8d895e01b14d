// Plain stand-in for the PlayStation Mobile runtime: the few SDL2 calls the stand-in needs to read
// the desktop window's events, keyboard and mouse. SDL2 is the library MonoGame DesktopGL already
// loads; it is found the same way MonoGame finds it (next to MonoGame's assembly or on the system
// library path).

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// PSMHost (PixelEngine) shows MonoGame's window through the same SDL2 binding.
[assembly: InternalsVisibleTo("PixelEngine")]

namespace Sce.PlayStation.Core
{
    internal static class Sdl
    {
        private const string LibraryName = "libSDL2-2.0.so.0";

        public const uint InitVideo = 0x00000020;
        public const uint EventQuit = 0x100;
        public const uint EventWindow = 0x200;
        public const byte WindowEventFocusLost = 13;
        public const uint EventKeyDown = 0x300;
        public const uint EventMouseButtonDown = 0x401;
        public const uint ButtonLeftMask = 1;
        public const byte ButtonLeft = 1;

        // Presses seen in the event queue since the input devices were last read.
        private static readonly System.Collections.Generic.HashSet<int> latchedKeys = new System.Collections.Generic.HashSet<int>();
        private static bool latchedMouse;
        private static int latchedMouseX, latchedMouseY;

        public static void LatchKey(int scancode)
        {
            latchedKeys.Add(scancode);
        }

        public static void LatchMouse(int x, int y)
        {
            latchedMouse = true;
            latchedMouseX = x;
            latchedMouseY = y;
        }

        /// <summary>
        /// Whether the key went down since the last ClearLatchedKeys.
        /// </summary>
        public static bool WasKeyLatched(int scancode)
        {
            return latchedKeys.Contains(scancode);
        }

        public static void ClearLatchedKeys()
        {
            latchedKeys.Clear();
        }

        /// <summary>
        /// The left button's last press since the previous call, if any; forgets it.
        /// </summary>
        public static bool TakeLatchedMouse(out int x, out int y)
        {
            x = latchedMouseX;
            y = latchedMouseY;
            bool pressed = latchedMouse;
            latchedMouse = false;
            return pressed;
        }

        private static bool available;

        static Sdl()
        {
            NativeLibrary.SetDllImportResolver(typeof(Sdl).Assembly, Resolve);
        }

        private static IntPtr Resolve(string name, System.Reflection.Assembly assembly, DllImportSearchPath? searchPath)
        {
            if (name != LibraryName)
                return IntPtr.Zero;

            IntPtr handle;
            if (NativeLibrary.TryLoad(LibraryName, typeof(Microsoft.Xna.Framework.Game).Assembly, null, out handle))
                return handle;
            if (NativeLibrary.TryLoad(LibraryName, out handle))
                return handle;
            return IntPtr.Zero;
        }

        /// <summary>
        /// True when SDL2 is loaded and its video subsystem is running (MonoGame has opened its
        /// window). Without it there is no window to read, and every read reports nothing pressed.
        /// </summary>
        public static bool VideoReady
        {
            get
            {
                try
                {
                    available = SDL_WasInit(InitVideo) != 0;
                }
                catch (DllNotFoundException)
                {
                    available = false;
                }
                catch (EntryPointNotFoundException)
                {
                    available = false;
                }
                return available;
            }
        }

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SDL_WasInit(uint flags);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern int SDL_PollEvent(IntPtr sdlEvent);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_GetKeyboardState(out int numKeys);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SDL_GetMouseState(out int x, out int y);

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr SDL_GetMouseFocus();

        [DllImport(LibraryName, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SDL_ShowWindow(IntPtr window);
    }
}
