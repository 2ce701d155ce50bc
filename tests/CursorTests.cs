using System;
using System.Drawing;
using System.Windows.Forms;
using AlreNor.Windows;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// The circular cursor as MainForm creates it: showing and hiding, the lens, nudging,
    /// suppression, the global shortcuts and following the pointer, driven by raw input.
    /// </summary>
    public class CursorTests
    {
        private static MainForm StartWithCursorOff()
        {
            MainModel stored = new MainModel();
            stored.CursorOnStart = false;
            return App.Start(stored);
        }

        [Fact]
        public void ShowCircularCursorButtonShowsAndHidesIt()
        {
            MainForm form = StartWithCursorOff();
            try
            {
                CursorForm cursor = App.Cursor(form);
                Button button = App.Get<Button>(form, "cmdCursor");
                button.PerformClick();
                Assert.Equal(CursorForm.CursorMode.On, cursor.Mode);
                Assert.True(cursor.Visible);
                Assert.Equal(System.Windows.Forms.Cursor.Position, cursor.Center);
                Assert.Equal("Hide Circular &Cursor (F11)", button.Text);
                button.PerformClick();
                Assert.Equal(CursorForm.CursorMode.Off, cursor.Mode);
                Assert.False(cursor.Visible);
                Assert.Equal("Show Circular &Cursor (F11)", button.Text);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void VisualChangesReachTheCursor()
        {
            MainForm form = App.Start();
            try
            {
                CursorForm cursor = App.Cursor(form);
                App.Get<NumericUpDown>(form, "numRadius").Value = 60;
                App.Get<NumericUpDown>(form, "numTransparency").Value = 0.3m;
                App.Get<Button>(form, "cmdColor").BackColor = Color.Orange;
                Assert.Equal(60, cursor.Radius);
                Assert.Equal(120, cursor.Width);
                Assert.Equal(0.7, cursor.Opacity, 3);
                Assert.Equal(Color.Orange, cursor.BackColor);
            }
            finally
            {
                App.Close(form);
            }
        }

        private static void Raise(CursorForm cursor, string handler, MouseButtons button)
        {
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(cursor, new object[] { new MouseEventArgs(button, 1, cursor.Width / 2, cursor.Height / 2, 0) });
        }

        [Fact]
        public void ClickingTheCursorMagnifiesAndDemagnifyShrinksTheLens()
        {
            MainModel stored = new MainModel();
            stored.MagnifiedGain = 4;
            MainForm form = App.Start(stored);
            try
            {
                CursorForm cursor = App.Cursor(form);
                Raise(cursor, "OnMouseDown", MouseButtons.Left);
                Raise(cursor, "OnMouseClick", MouseButtons.Left);
                App.Pump(500);
                Assert.Equal(CursorForm.CursorMode.Lens, cursor.Mode);
                Assert.Equal(225, cursor.Radius); // 75 x 3
                Assert.Equal(4u, ControlPanelEx.MouseGain);
                cursor.Demagnify(true);
                Assert.Equal(CursorForm.CursorMode.On, cursor.Mode);
                Assert.Equal(75, cursor.Radius);
                Assert.Equal(10u, ControlPanelEx.MouseGain);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void HoldingTheButtonClicksThroughTheCursor()
        {
            MainForm form = App.Start();
            try
            {
                CursorForm cursor = App.Cursor(form);
                Raise(cursor, "OnMouseDown", MouseButtons.Left);
                App.Pump(700); // past the 485-ms click-thru time
                Assert.True(WindowEx.GetInputTransparent(cursor.Handle));
                Assert.Equal(Color.DarkGray, cursor.BackColor);
                App.Post(cursor, App.MouseRecord(0x0002, 0, 0, 0)); // the real release
                Assert.False(WindowEx.GetInputTransparent(cursor.Handle));
                Assert.Equal(Color.DodgerBlue, cursor.BackColor);
                Assert.Equal(CursorForm.CursorMode.On, cursor.Mode);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void ArrowKeysNudgeTheCursorInsideTheDisplay()
        {
            MainForm form = App.Start();
            try
            {
                CursorForm cursor = App.Cursor(form);
                int left = cursor.Left;
                App.Press(form, Keys.Left);
                Assert.Equal(left - 50, cursor.Left);
                Assert.Equal(cursor.Center, System.Windows.Forms.Cursor.Position);

                Rectangle bounds = ControlPanelEx.GetGlobalDisplayBounds();
                cursor.Nudge(-100000, 100000);
                Assert.Equal(bounds.Left - 75, cursor.Left);
                Assert.Equal(bounds.Bottom - 75 - 1, cursor.Top);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void HoldingTheSuppressKeySuppressesTheCursor()
        {
            MainForm form = App.Start();
            try
            {
                CursorForm cursor = App.Cursor(form);
                App.Post(form, App.KeyRecord(Keys.ControlKey, false));
                Assert.True(cursor.Suppressed);
                Assert.False(cursor.Visible);
                App.Post(form, App.KeyRecord(Keys.ControlKey, true));
                Assert.False(cursor.Suppressed);
                Assert.True(cursor.Visible);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void GlobalShortcutsArriveAsRawInput()
        {
            MainForm form = StartWithCursorOff();
            try
            {
                CursorForm cursor = App.Cursor(form);
                App.Press(form, Keys.F11);
                Assert.Equal(CursorForm.CursorMode.On, cursor.Mode);
                App.Press(form, Keys.F11);
                Assert.Equal(CursorForm.CursorMode.Off, cursor.Mode);

                // Escape leaves the lens, then the cursor.
                App.Press(form, Keys.F11);
                cursor.Magnify();
                App.Pump(500);
                App.Press(form, Keys.Escape);
                Assert.Equal(CursorForm.CursorMode.On, cursor.Mode);
                App.Press(form, Keys.Escape);
                Assert.Equal(CursorForm.CursorMode.Off, cursor.Mode);

                // A shortcut needs exactly its keys: F11 with Shift held shows the settings window.
                form.Hide();
                App.Post(form, App.KeyRecord(Keys.ShiftKey, false));
                App.Press(form, Keys.F11);
                App.Post(form, App.KeyRecord(Keys.ShiftKey, true));
                Assert.Equal(CursorForm.CursorMode.Off, cursor.Mode);
                Assert.True(form.Visible);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void CursorFollowsThePointer()
        {
            MainForm form = App.Start();
            try
            {
                CursorForm cursor = App.Cursor(form);
                System.Windows.Forms.Cursor.Position = new Point(400, 300);
                App.Post(cursor, App.MouseRecord(0, 0, 5, -3));
                Assert.Equal(new Point(400, 300), cursor.Center);
            }
            finally
            {
                App.Close(form);
            }
        }
    }
}
