using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlreNor.Devices;
using AlreNor.Windows;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// The raw-input readers, the exact-keys rule of the global shortcuts and the pixel copies
    /// behind the lens.
    /// </summary>
    public class WindowsLayerTests
    {
        /// <summary>
        /// Each record is unmanaged memory that this helper owns: it is freed straight after one
        /// ProcessRawInput call, so a record is never fed twice.
        /// </summary>
        private static void Feed(RawInputDevice device, IntPtr record)
        {
            device.ProcessRawInput(record);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(record);
        }

        [Fact]
        public void RawMouseRecordsRaiseTheirEvents()
        {
            RawInputMouse mouse = new RawInputMouse("test mouse");
            List<string> events = new List<string>();
            mouse.RawMouseDown += (s, e) => events.Add("down " + e.Button);
            mouse.RawMouseUp += (s, e) => events.Add("up " + e.Button);
            mouse.RawMouseMove += (s, e) => events.Add("move " + e.Location);
            mouse.RawMouseWheel += (s, e) => events.Add("wheel " + e.Delta);
            // The move event carries this cursor position, not the values in the record, which is
            // why the expected move is {X=321,Y=123}.
            Cursor.Position = new Point(321, 123);

            Feed(mouse, App.MouseRecord(0x0001, 0, 0, 0));
            Feed(mouse, App.MouseRecord(0x0008, 0, 0, 0));
            Feed(mouse, App.MouseRecord(0x0400, -240, 0, 0));
            Feed(mouse, App.MouseRecord(0x0040, 0, 4, 0));
            Feed(mouse, App.KeyRecord(Keys.A, false)); // not a mouse record
            Feed(mouse, App.KeyRecord(Keys.A, true));
            // The order here is the order the events are raised, and the two key records must add
            // nothing.
            Assert.Equal(new[] { "down Left", "up Right", "wheel -240", "move {X=321,Y=123}", "down XButton1" }, events.ToArray());
        }

        [Fact]
        public void RawKeyboardRecordsRaiseKeyDownAndKeyUp()
        {
            RawInputKeyboard keyboard = new RawInputKeyboard("test keyboard");
            List<string> events = new List<string>();
            keyboard.RawKeyDown += (s, e) => events.Add("down " + e.KeyCode);
            keyboard.RawKeyUp += (s, e) => events.Add("up " + e.KeyCode);
            Feed(keyboard, App.KeyRecord(Keys.F11, false));
            Feed(keyboard, App.KeyRecord(Keys.F11, true));
            // A mouse record fed to a keyboard must raise nothing.
            Feed(keyboard, App.MouseRecord(0x0001, 0, 0, 0));
            Assert.Equal(new[] { "down F11", "up F11" }, events.ToArray());
        }

        [Fact]
        public void OnlyExactlyTheShortcutsKeysCount()
        {
            RawInputKeyboard keyboard = new RawInputKeyboard("test keyboard");
            Win32.VK[] shiftF11 = { Win32.VK.ShiftKey, (Win32.VK)Keys.F11 };
            // Key state read by KeyboardEx outlives the test, so the finally block releases every
            // key pressed here, or later tests would see them as still down.
            try
            {
                Feed(keyboard, App.KeyRecord(Keys.ShiftKey, false));
                // Only Shift is down, so F11 is still missing.
                Assert.False(KeyboardEx.AreOnlyKeysDown(shiftF11));
                Feed(keyboard, App.KeyRecord(Keys.LShiftKey, false)); // the left Shift counts as Shift
                Feed(keyboard, App.KeyRecord(Keys.F11, false));
                Assert.True(KeyboardEx.AreOnlyKeysDown(shiftF11));
                // Shift is also down, so F11 alone is not the only key.
                Assert.False(KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.F11));
                Feed(keyboard, App.KeyRecord(Keys.A, false));
                // One extra key breaks the exact match.
                Assert.False(KeyboardEx.AreOnlyKeysDown(shiftF11));
            }
            finally
            {
                foreach (Keys key in new[] { Keys.A, Keys.F11, Keys.LShiftKey, Keys.ShiftKey })
                {
                    Feed(keyboard, App.KeyRecord(key, true));
                }
            }
            Assert.False(KeyboardEx.AreOnlyKeysDown(shiftF11));
        }

        [Fact]
        public void PixelCopiesLeaveWhatLiesOutsideTransparent()
        {
            using (Bitmap source = new Bitmap(4, 4))
            {
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.Clear(Color.Red);
                }
                // The 4×4 area from (2,2) runs two pixels past the source: pixel (1,1) is source
                // (3,3), and (3,3) is (5,5), which lies outside.
                using (Bitmap part = DrawingEx.ScrapePixelsFromBitmap(source, new Rectangle(2, 2, 4, 4)))
                {
                    Assert.Equal(Color.Red.ToArgb(), part.GetPixel(1, 1).ToArgb());
                    Assert.Equal(0, part.GetPixel(3, 3).A);
                }
            }

            // An area half off the screen's left edge.
            Rectangle area = new Rectangle(-10, 0, 20, 20);
            using (Bitmap kept = DrawingEx.ScrapePixelsFromScreen(area, ContentAlignment.MiddleCenter))
            using (Bitmap packed = DrawingEx.ScrapePixelsFromScreen(area.Location, area.Size, ContentAlignment.TopLeft))
            {
                // MiddleCenter keeps each pixel in place: column 2 is x = -8, off screen, and
                // column 15 is x = 5.
                Assert.Equal(0, kept.GetPixel(2, 5).A);
                Assert.Equal(255, kept.GetPixel(15, 5).A);
                // TopLeft packs the ten visible columns to the left, so the transparent part moves
                // to the right.
                Assert.Equal(255, packed.GetPixel(2, 5).A);
                Assert.Equal(0, packed.GetPixel(15, 5).A);
            }
        }
    }
}
