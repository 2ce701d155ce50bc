using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Windows
{
    /// <summary>
    /// Wraps the system pointer: its position, its visibility everywhere on the screen, and
    /// holding it still at a point.
    /// </summary>
    public class CursorWrapper
    {
        private const uint SPI_SETCURSORS = 0x0057;

        /// <summary>The standard system cursors, each replaced by a blank one while hidden.</summary>
        private static readonly uint[] SystemCursorIds = { 32512, 32513, 32514, 32515, 32516, 32642, 32643, 32644, 32645, 32646, 32648, 32649, 32650 };

        private bool _visible;

        /// <summary>
        /// Creates a wrapper for the pointer, which is taken to be visible.
        /// </summary>
        public CursorWrapper()
        {
            _visible = true;
        }

        /// <summary>
        /// Gets or sets the pointer position in screen coordinates.
        /// </summary>
        public Point Position
        {
            get { return Cursor.Position; }
            set { Cursor.Position = value; }
        }

        /// <summary>
        /// Gets or sets whether the system pointer shows, over every window.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value == _visible)
                {
                    return;
                }
                _visible = value;
                if (value)
                {
                    // Reloads the user's cursor scheme, undoing the blank cursors.
                    Win32.SystemParametersInfo(SPI_SETCURSORS, 0, IntPtr.Zero, 0);
                    return;
                }
                // A 32x32 cursor whose AND mask keeps the screen and whose XOR mask changes nothing.
                byte[] andPlane = new byte[32 * 4];
                byte[] xorPlane = new byte[32 * 4];
                for (int i = 0; i < andPlane.Length; i++)
                {
                    andPlane[i] = 0xFF;
                }
                foreach (uint id in SystemCursorIds)
                {
                    // SetSystemCursor takes ownership of the cursor, so each id gets its own.
                    Win32.SetSystemCursor(Win32.CreateCursor(IntPtr.Zero, 0, 0, 32, 32, andPlane, xorPlane), id);
                }
            }
        }

        /// <summary>
        /// Moves the pointer to the point and holds it there until Unfreeze.
        /// </summary>
        public void Freeze(Point screenPoint)
        {
            Position = screenPoint;
            Win32.RECT rect = Win32.RECT.Empty;
            rect.left = screenPoint.X;
            rect.top = screenPoint.Y;
            rect.right = screenPoint.X + 1;
            rect.bottom = screenPoint.Y + 1;
            Win32.ClipCursor(ref rect);
        }

        /// <summary>
        /// Lets the pointer move freely again.
        /// </summary>
        public void Unfreeze()
        {
            Win32.ClipCursor(IntPtr.Zero);
        }

        /// <summary>
        /// Lets the pointer move freely again, leaving it at the point.
        /// </summary>
        public void Unfreeze(Point screenPoint)
        {
            Unfreeze();
            Position = screenPoint;
        }
    }
}
