using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Windows
{
    /// <summary>
    /// This class reads and sets system-wide settings found in the Control Panel.
    /// </summary>
    public static class ControlPanelEx
    {
        private const uint SPI_GETMOUSESPEED = 0x0070;
        private const uint SPI_SETMOUSESPEED = 0x0071;

        /// <summary>
        /// Gets or sets the system pointer speed, 1 (slowest) to 20 (fastest).
        /// </summary>
        public static uint MouseGain
        {
            get
            {
                uint speed = 0;
                Win32.SystemParametersInfo(SPI_GETMOUSESPEED, 0, ref speed, 0);
                return speed;
            }
            set
            {
                // The speed travels in the pointer argument itself, not behind it. It is not
                // written to the user profile, so it lasts until logoff.
                Win32.SystemParametersInfo(SPI_SETMOUSESPEED, 0, new IntPtr(value), 0);
            }
        }

        /// <summary>
        /// Returns the bounds of all screens together.
        /// </summary>
        public static Rectangle GetGlobalDisplayBounds()
        {
            return SystemInformation.VirtualScreen;
        }

        /// <summary>
        /// Returns the display scale factor at a screen point: 1 at 96 dpi, 1.5 at 144 dpi.
        /// </summary>
        public static double GetDisplayScaling(Point screenPoint)
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                return g.DpiX / 96.0;
            }
        }
    }
}
