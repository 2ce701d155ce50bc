using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlreNor.Devices
{
    /// <summary>
    /// Raises mouse events from raw input, at the pointer's screen position.
    /// </summary>
    public class RawInputMouse : RawInputDevice
    {
        private const ushort RI_MOUSE_WHEEL = 0x0400;

        /// <summary>Button-down flags of RAWMOUSE.usButtonFlags; each up flag is twice its down flag.</summary>
        private static readonly ushort[] DownFlags = { 0x0001, 0x0004, 0x0010, 0x0040, 0x0100 };
        private static readonly MouseButtons[] Buttons = { MouseButtons.Left, MouseButtons.Right, MouseButtons.Middle, MouseButtons.XButton1, MouseButtons.XButton2 };

        /// <summary>Occurs when a button goes down.</summary>
        public event EventHandler<MouseEventArgs> RawMouseDown;

        /// <summary>Occurs when the mouse moves.</summary>
        public event EventHandler<MouseEventArgs> RawMouseMove;

        /// <summary>Occurs when a button goes up.</summary>
        public event EventHandler<MouseEventArgs> RawMouseUp;

        /// <summary>Occurs when the wheel turns; Delta is positive away from the user.</summary>
        public event EventHandler<MouseEventArgs> RawMouseWheel;

        /// <summary>
        /// Creates a raw input mouse reader with the given name.
        /// </summary>
        public RawInputMouse(string name)
            : base(name, 0x02)
        {
        }

        protected override int RecordType
        {
            get { return 0; }
        }

        protected override void Process(IntPtr data)
        {
            // RAWMOUSE: usFlags, then usButtonFlags and usButtonData at 4 and 6, ulRawButtons at 8,
            // and the movement lLastX and lLastY at 12 and 16.
            ushort flags = (ushort)Marshal.ReadInt16(data, 4);
            short buttonData = Marshal.ReadInt16(data, 6);
            int dx = Marshal.ReadInt32(data, 12);
            int dy = Marshal.ReadInt32(data, 16);
            System.Drawing.Point pos = Cursor.Position;

            if (dx != 0 || dy != 0)
            {
                RawMouseMove?.Invoke(this, new MouseEventArgs(MouseButtons.None, 0, pos.X, pos.Y, 0));
            }
            for (int i = 0; i < DownFlags.Length; i++)
            {
                if ((flags & DownFlags[i]) != 0)
                {
                    RawMouseDown?.Invoke(this, new MouseEventArgs(Buttons[i], 1, pos.X, pos.Y, 0));
                }
                if ((flags & (DownFlags[i] << 1)) != 0)
                {
                    RawMouseUp?.Invoke(this, new MouseEventArgs(Buttons[i], 1, pos.X, pos.Y, 0));
                }
            }
            if ((flags & RI_MOUSE_WHEEL) != 0)
            {
                RawMouseWheel?.Invoke(this, new MouseEventArgs(MouseButtons.None, 0, pos.X, pos.Y, buttonData));
            }
        }
    }
}
