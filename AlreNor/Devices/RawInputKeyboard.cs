using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlreNor.Devices
{
    /// <summary>
    /// Raises key events from raw input.
    /// </summary>
    public class RawInputKeyboard : RawInputDevice
    {
        private const ushort RI_KEY_BREAK = 0x0001;

        /// <summary>Occurs when a key goes down.</summary>
        public event EventHandler<KeyEventArgs> RawKeyDown;

        /// <summary>Occurs when a key goes up.</summary>
        public event EventHandler<KeyEventArgs> RawKeyUp;

        /// <summary>
        /// Creates a raw input keyboard reader with the given name.
        /// </summary>
        public RawInputKeyboard(string name)
            : base(name, 0x06)
        {
        }

        protected override int RecordType
        {
            get { return 1; }
        }

        protected override void Process(IntPtr data)
        {
            // RAWKEYBOARD: MakeCode, Flags, Reserved, then the virtual key VKey at 6.
            ushort flags = (ushort)Marshal.ReadInt16(data, 2);
            Keys key = (Keys)(ushort)Marshal.ReadInt16(data, 6);
            if ((flags & RI_KEY_BREAK) != 0)
            {
                RawKeyUp?.Invoke(this, new KeyEventArgs(key));
            }
            else
            {
                RawKeyDown?.Invoke(this, new KeyEventArgs(key));
            }
        }
    }
}
