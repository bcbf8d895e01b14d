// Plain stand-in for the PlayStation Mobile runtime (Sce.PlayStation.Core), which is not available
// off the handheld. It holds only what this program calls: the namespaces AppMain imports, the
// system event pump (Environment.SystemEvents) and the input devices (Input.GamePad, Input.Touch)
// that PixelEngine's input manager reads. Here they are read from the desktop window through SDL2.

namespace Sce.PlayStation.Core
{
    /// <summary>
    /// Placeholder so that "using Sce.PlayStation.Core;" resolves (AppMain imports it).
    /// </summary>
    internal static class CoreNamespace
    {
    }
}

namespace Sce.PlayStation.Core.Graphics
{
    /// <summary>
    /// Placeholder so that "using Sce.PlayStation.Core.Graphics;" resolves; drawing goes through
    /// MonoGame in PixelEngine.
    /// </summary>
    internal static class GraphicsNamespace
    {
    }
}

namespace Sce.PlayStation.Core.Audio
{
    /// <summary>
    /// Placeholder so that "using Sce.PlayStation.Core.Audio;" resolves; sound goes through
    /// MonoGame in PixelEngine.
    /// </summary>
    internal static class AudioNamespace
    {
    }
}
