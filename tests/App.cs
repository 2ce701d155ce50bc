using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AlreNor.Windows;
using Xunit;

// The forms share one X display, the stored settings and the stand-in's key table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// Starts the program the way Program.Main does and drives it the way the user and Windows do:
    /// through its controls and through raw input posted as WM_INPUT.
    /// </summary>
    internal static class App
    {
        /// <summary>
        /// Stores the settings, then creates and shows MainForm as Program.Main does.
        /// </summary>
        public static MainForm Start(MainModel settings = null)
        {
            (settings ?? new MainModel()).WriteToSettings();
            return Open();
        }

        /// <summary>
        /// Creates and shows MainForm from whatever settings are stored.
        /// </summary>
        public static MainForm Open()
        {
            MainForm form = new MainForm();
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Closes MainForm as Exit does.
        /// </summary>
        public static void Close(MainForm form)
        {
            form.Close();
            Pump();
        }

        public static void Pump(int ms = 150)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            while (DateTime.Now < end);
        }

        /// <summary>
        /// Pumps messages until done holds, or for five seconds at the most.
        /// </summary>
        public static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                Pump(20);
            }
        }

        public static T Get<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static CursorForm Cursor(MainForm form)
        {
            return Field<CursorForm>(form, "_cursor");
        }

        /// <summary>The size of RAWINPUTHEADER.</summary>
        private static readonly int Header = 8 + 2 * IntPtr.Size;

        /// <summary>
        /// Builds a RAWINPUT keyboard record in unmanaged memory; its address is the HRAWINPUT.
        /// </summary>
        public static IntPtr KeyRecord(Keys key, bool up)
        {
            IntPtr record = Record(1, 16);
            Marshal.WriteInt16(record, Header + 2, (short)(up ? 1 : 0));
            Marshal.WriteInt16(record, Header + 6, (short)key);
            return record;
        }

        /// <summary>
        /// Builds a RAWINPUT mouse record with the given button flags and data and movement.
        /// </summary>
        public static IntPtr MouseRecord(ushort buttonFlags, short buttonData, int dx, int dy)
        {
            IntPtr record = Record(0, 24);
            Marshal.WriteInt16(record, Header + 4, (short)buttonFlags);
            Marshal.WriteInt16(record, Header + 6, buttonData);
            Marshal.WriteInt32(record, Header + 12, dx);
            Marshal.WriteInt32(record, Header + 16, dy);
            return record;
        }

        private static IntPtr Record(int type, int dataSize)
        {
            int size = Header + dataSize;
            IntPtr record = Marshal.AllocHGlobal(size);
            Marshal.Copy(new byte[size], 0, record, size);
            Marshal.WriteInt32(record, 0, type);
            Marshal.WriteInt32(record, 4, size);
            return record;
        }

        /// <summary>
        /// Posts the record to the window as WM_INPUT, lets the window take it, and frees it.
        /// </summary>
        public static void Post(Control window, IntPtr record)
        {
            Win32.PostMessage(window.Handle, Win32.WM_INPUT, UIntPtr.Zero, record);
            Pump();
            Marshal.FreeHGlobal(record);
        }

        /// <summary>
        /// Presses and releases a key, as keyboard records posted to the window.
        /// </summary>
        public static void Press(Control window, Keys key)
        {
            Post(window, KeyRecord(key, false));
            Post(window, KeyRecord(key, true));
        }
    }
}
