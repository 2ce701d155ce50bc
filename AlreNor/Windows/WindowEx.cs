using System;
using System.Drawing;

namespace AlreNor.Windows
{
    /// <summary>
    /// This class provides window helpers over the Win32 API.
    /// </summary>
    public static class WindowEx
    {
        /// <summary>GetAncestor flag for the top-level window.</summary>
        private const uint GA_ROOT = 2;

        /// <summary>
        /// Returns the window at the given screen point, or its top-level window when topLevel is
        /// true. IntPtr.Zero means no window is there.
        /// </summary>
        public static IntPtr GetWindowAt(Point screenPoint, bool topLevel)
        {
            Win32.POINT pt = Win32.POINT.Empty;
            pt.x = screenPoint.X;
            pt.y = screenPoint.Y;
            IntPtr hWnd = Win32.WindowFromPoint(pt);
            if (topLevel && hWnd != IntPtr.Zero)
            {
                hWnd = Win32.GetAncestor(hWnd, GA_ROOT);
            }
            return hWnd;
        }

        /// <summary>
        /// Turns click-through on or off for a window. Returns true if the window's style now says
        /// what was asked.
        /// </summary>
        public static bool SetInputTransparent(IntPtr hWnd, bool transparent)
        {
            uint exstyle = Win32.GetWindowLong(hWnd, Win32.GWL_EXSTYLE);
            // Click-through needs a layered window. Layering stays when click-through goes off,
            // because a form with Opacity below 1 needs it too.
            exstyle = transparent
                ? exstyle | Win32.WS_EX_TRANSPARENT | Win32.WS_EX_LAYERED
                : exstyle & ~Win32.WS_EX_TRANSPARENT;
            Win32.SetWindowLong(hWnd, Win32.GWL_EXSTYLE, exstyle);
            return GetInputTransparent(hWnd) == transparent;
        }

        /// <summary>
        /// Returns true if clicks fall through the window.
        /// </summary>
        public static bool GetInputTransparent(IntPtr hWnd)
        {
            return (Win32.GetWindowLong(hWnd, Win32.GWL_EXSTYLE) & Win32.WS_EX_TRANSPARENT) != 0;
        }
    }
}
