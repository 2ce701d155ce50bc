using System;
using System.Runtime.InteropServices;

using AlreNor.Windows;

namespace AlreNor.Devices
{
    /// <summary>
    /// Registers a window for the raw input of one kind of device and reads the records that
    /// arrive with WM_INPUT. RawInputMouse and RawInputKeyboard build on it.
    /// </summary>
    public abstract class RawInputDevice
    {
        private const uint RIDEV_REMOVE = 0x00000001;
        private const uint RIDEV_INPUTSINK = 0x00000100;
        private const uint RID_INPUT = 0x10000003;

        /// <summary>The size of RAWINPUTHEADER: two DWORDs and two handles.</summary>
        protected static readonly int HeaderSize = 8 + 2 * IntPtr.Size;

        private readonly ushort _usage;

        /// <summary>
        /// Creates a reader for the generic desktop device with the given HID usage.
        /// </summary>
        protected RawInputDevice(string name, ushort usage)
        {
            Name = name;
            _usage = usage;
        }

        /// <summary>
        /// Gets the name given to this reader.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Sends the device's raw input to the window. With background set, input keeps coming
        /// while other windows have the focus.
        /// </summary>
        public bool Register(IntPtr hWnd, bool background)
        {
            return RegisterDevice(background ? RIDEV_INPUTSINK : 0, hWnd);
        }

        /// <summary>
        /// Stops the device's raw input.
        /// </summary>
        public bool Unregister()
        {
            return RegisterDevice(RIDEV_REMOVE, IntPtr.Zero);
        }

        private bool RegisterDevice(uint flags, IntPtr hWnd)
        {
            Win32.RAWINPUTDEVICE[] devices = new Win32.RAWINPUTDEVICE[1];
            devices[0].usUsagePage = 0x01; // generic desktop controls
            devices[0].usUsage = _usage;
            devices[0].dwFlags = flags;
            devices[0].hwndTarget = hWnd;
            return Win32.RegisterRawInputDevices(devices, 1, (uint)Marshal.SizeOf(typeof(Win32.RAWINPUTDEVICE)));
        }

        /// <summary>
        /// Reads the record behind a WM_INPUT message's lParam and hands it to Process when it
        /// comes from this kind of device.
        /// </summary>
        public void ProcessRawInput(IntPtr lParam)
        {
            uint size = 0;
            Win32.GetRawInputData(lParam, RID_INPUT, IntPtr.Zero, ref size, (uint)HeaderSize);
            if (size == 0)
            {
                return;
            }
            IntPtr record = Marshal.AllocHGlobal((int)size);
            try
            {
                if (Win32.GetRawInputData(lParam, RID_INPUT, record, ref size, (uint)HeaderSize) == (int)size)
                {
                    // The header's dwType: 0 for a mouse, 1 for a keyboard.
                    if (Marshal.ReadInt32(record) == RecordType)
                    {
                        Process(record + HeaderSize);
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(record);
            }
        }

        /// <summary>
        /// Gets the header type of the records this reader takes.
        /// </summary>
        protected abstract int RecordType { get; }

        /// <summary>
        /// Raises the events for one record, given the address of its data after the header.
        /// </summary>
        protected abstract void Process(IntPtr data);
    }
}
