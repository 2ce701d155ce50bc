using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AlreNor.Controls;
using AlreNor.Optimization;
using AlreNor.Optimization.Genetic;
using AlreNor.Windows;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// AlreNor's controls and option forms.
    /// </summary>
    public class ControlsTests
    {
        [Fact]
        public void OptionFormsTakeOptionsInAndGiveTheChosenOnesBack()
        {
            GeneticForm.Options genetic = new GeneticForm.Options();
            genetic.Population = 500;
            genetic.Generations = 2000;
            genetic.SurvivalRate = 0.3;
            genetic.ExceptionRate = 0;
            genetic.Convergences = 40;
            using (GeneticForm form = new GeneticForm(genetic))
            {
                form.Show();
                GeneticForm.Options chosen = form.FormOptions;
                Assert.Equal(500, chosen.Population);
                Assert.Equal(2000, chosen.Generations);
                Assert.Equal(0.3, chosen.SurvivalRate, 9);
                Assert.Equal(0, chosen.ExceptionRate);
                Assert.Equal(40, chosen.Convergences);
                // A zero rate switches the exception criterion off.
                Assert.False(App.Get<CheckBox>(form, "chkException").Checked);
                App.Get<CheckBox>(form, "chkConverge").Checked = false;
                Assert.Equal(0, form.FormOptions.Convergences);
            }

            SimulatedAnnealingForm.Options annealing = new SimulatedAnnealingForm.Options();
            annealing.AutoSetTemperatures = false;
            annealing.StartTemperature = 50;
            annealing.MinimumTemperature = 0.0005;
            annealing.CoolingRate = 0.05;
            annealing.IterationsPerTemperature = 200;
            using (SimulatedAnnealingForm form = new SimulatedAnnealingForm(annealing))
            {
                form.Show();
                SimulatedAnnealingForm.Options chosen = form.FormOptions;
                Assert.False(chosen.AutoSetTemperatures);
                Assert.Equal(50, chosen.StartTemperature);
                Assert.Equal(0.0005, chosen.MinimumTemperature, 9);
                Assert.Equal(0.05, chosen.CoolingRate, 9);
                Assert.Equal(200, chosen.IterationsPerTemperature);
                Assert.True(App.Get<NumericUpDown>(form, "numStartTemp").Enabled);
            }
        }

        [Fact]
        public void EvenOddNumericUpDownKeepsItsParity()
        {
            EvenOddNumericUpDown box = new EvenOddNumericUpDown();
            box.Value = 4;
            box.Value = 5;
            Assert.Equal(6, box.Value);
            box.Value = 3;
            Assert.Equal(4, box.Value);
            box.Increment = 3;
            Assert.Equal(2, box.Increment);

            // Switching to odd numbers moves the value one up, and later changes still snap.
            box.Even = false;
            Assert.Equal(5, box.Value);
            box.Value = 8;
            Assert.Equal(7, box.Value);
            // A step that would pass the maximum of 100 keeps the last value.
            box.Value = 99;
            box.UpButton();
            Assert.Equal(99, box.Value);
        }

        [Fact]
        public void UpDownButtonsReportTheValuesBeforeAndAfter()
        {
            EnterEscNumericUpDown box = new EnterEscNumericUpDown();
            box.DecimalPlaces = 1;
            box.Maximum = 10;
            box.Value = 9.5m;
            List<UpDownClickEventArgs> clicks = new List<UpDownClickEventArgs>();
            box.UpDownButtonClick += (s, e) => clicks.Add(e);
            box.UpButton();
            box.UpButton();
            box.DownButton();
            Assert.Equal(new[] { "Up 9.5 10", "Up 10 10", "Down 10 9" },
                clicks.Select(e => string.Format("{0} {1:0.#} {2:0.#}", e.ButtonID, e.ValueBefore, e.ValueAfter)));
        }

        /// <summary>
        /// Selects the box's text and types over it as the keyboard does, then presses the key.
        /// </summary>
        private static void Type(NumericUpDown box, string text, Keys key)
        {
            const uint WM_KEYDOWN = 0x0100;
            TextBox edit = (TextBox)box.Controls[1];
            edit.SelectAll();
            // The message loop translates each key down into the character it types.
            foreach (char c in text)
            {
                Win32.PostMessage(edit.Handle, WM_KEYDOWN, c, 0);
            }
            App.Pump();
            Win32.PostMessage(edit.Handle, WM_KEYDOWN, (uint)key, 0);
            App.Pump();
        }

        [Fact]
        public void EnterTakesTheTypedValueAndEscapeGivesTheOldOneBack()
        {
            using (Form form = new Form())
            {
                EnterEscNumericUpDown box = new EnterEscNumericUpDown();
                box.Maximum = 100;
                box.Value = 20;
                form.Controls.Add(box);
                form.Show();
                Type(box, "35", Keys.Escape);
                Assert.Equal(20, box.Value);
                Assert.Equal("20", box.Text);
                Type(box, "35", Keys.Enter);
                Assert.Equal(35, box.Value);
                Type(box, "500", Keys.Enter);
                Assert.Equal(100, box.Value);
            }
        }

        [Fact]
        public void StateTimerHandsItsStateToTick()
        {
            using (StateTimer timer = new StateTimer())
            {
                List<object> states = new List<object>();
                timer.Interval = 10;
                timer.Tick += (s, state) => states.Add(state);
                timer.Start("first");
                App.Pump(100);
                timer.Stop();
                Assert.NotEmpty(states);
                Assert.All(states, s => Assert.Equal("first", s));
            }
        }

        [Fact]
        public void ShowOnceToolTipPopsUpOncePerShow()
        {
            using (Form form = new Form())
            using (ShowOnceToolTip tip = new ShowOnceToolTip())
            {
                Button button = new Button();
                form.Controls.Add(button);
                form.Show();
                List<bool> popups = new List<bool>();
                tip.Popup += (s, e) => popups.Add(e.Cancel);
                tip.Show("once", button, 1000);
                ((ToolTip)tip).Show("again", button, 1000);
                tip.Show("once more", button, 1000);
                Assert.Equal(new[] { false, true, false }, popups);
            }
        }

        [Fact]
        public void KeyShortcutTextFormsRoundTrip()
        {
            Assert.Equal("F11", KeyShortcut.ToString(Keys.F11));
            Assert.Equal("Control+F11", KeyShortcut.ToString(Keys.Control | Keys.F11));
            Assert.Equal("ControlKey", KeyShortcut.ToString(Keys.ControlKey));
            Assert.Equal("Shift+F11", KeyShortcut.ToString(Keys.Shift | Keys.F11));
            Assert.Equal("None", KeyShortcut.ToString(Keys.None));
            Assert.Equal(Keys.None, KeyShortcut.FromString("None"));
            Assert.Equal(Keys.Shift | Keys.F12, KeyShortcut.FromString("Shift+F12"));

            KeyShortcut picker = new KeyShortcut();
            picker.IncludeTab = true;
            ComboBox list = App.Get<ComboBox>(picker, "cboKey");
            foreach (Keys key in list.Items)
            {
                Keys all = key | Keys.Control | Keys.Shift | Keys.Alt;
                Assert.Equal(key, KeyShortcut.FromString(KeyShortcut.ToString(key)));
                Assert.Equal(all, KeyShortcut.FromString(KeyShortcut.ToString(all)));
            }
        }

        [Fact]
        public void KeyShortcutReportsOnlyTheUsersPicks()
        {
            KeyShortcut picker = new KeyShortcut();
            ComboBox list = App.Get<ComboBox>(picker, "cboKey");
            List<Keys> changes = new List<Keys>();
            picker.ShortcutChanged += (s, e) => changes.Add(e);
            picker.Shortcut = Keys.Control | Keys.Shift | Keys.F9;
            Assert.DoesNotContain(Keys.Tab, list.Items.Cast<Keys>());
            picker.IncludeTab = true;
            Assert.Contains(Keys.Tab, list.Items.Cast<Keys>());
            Assert.Equal(Keys.Control | Keys.Shift | Keys.F9, picker.Shortcut);
            picker.Shortcut = Keys.Alt | Keys.D7; // a key the list lacks is added
            Assert.Empty(changes);
            Assert.Equal(Keys.Alt | Keys.D7, picker.Shortcut);
            Assert.Equal("Alt+D7", picker.ToString());
            Assert.Equal(new[] { Win32.VK.Menu, (Win32.VK)Keys.D7 }, picker.ShortcutVirtualKeys);

            App.Get<CheckBox>(picker, "chkAlt").Checked = false;
            list.SelectedItem = Keys.F3;
            Assert.Equal(new[] { Keys.D7, Keys.F3 }, changes.ToArray());
            Assert.True(picker.HasBaseKey);
            picker.Shortcut = Keys.None;
            Assert.False(picker.HasBaseKey);
        }

        private class MenuWatcher : UIAMenus
        {
            protected override void UIARegister(object state)
            {
                RegState r = (RegState)state;
                lock (_lockObj)
                {
                    _listeners.Add(new KeyValuePair<IntPtr, uint>(r.Hwnd, r.Events));
                }
            }

            protected override void UIAUnregister()
            {
                lock (_lockObj)
                {
                    _listeners.Clear();
                }
            }

            public void Raise(IntPtr hWnd)
            {
                OnMenuOpened(hWnd);
                OnMenuClosed(hWnd);
            }
        }

        [Fact]
        public void UIAMenusKeepsItsListeners()
        {
            MenuWatcher watcher = new MenuWatcher();
            Assert.Equal("Listeners: None.", watcher.NowListening);
            watcher.RegisterListener(new IntPtr(42), UIAMenus.MenuEvent.Open, UIAMenus.UITree.Subtree, false);
            watcher.RegisterListener(new IntPtr(7), UIAMenus.MenuEvent.Open | UIAMenus.MenuEvent.Close, UIAMenus.UITree.Self, false);
            Assert.Equal(2, watcher.Listeners);
            Assert.True(watcher.ListeningFor(new IntPtr(42), UIAMenus.MenuEvent.Open));
            Assert.False(watcher.ListeningFor(new IntPtr(42), UIAMenus.MenuEvent.Close));
            Assert.False(watcher.ListeningFor(new IntPtr(7), UIAMenus.MenuEvent.Open));
            Assert.Equal("Listeners: <Open:42>; <:7>; ", watcher.NowListening);
            watcher.UnregisterListeners(false);
            Assert.Equal(0, watcher.Listeners);

            // Every subscriber hears of a menu that opens and closes.
            int heard = 0;
            watcher.MenuOpened += (s, e) => Interlocked.Increment(ref heard);
            watcher.MenuOpened += (s, e) => Interlocked.Increment(ref heard);
            watcher.MenuClosed += (s, e) => Interlocked.Add(ref heard, 10);
            watcher.MenuClosed += (s, e) => Interlocked.Add(ref heard, 10);
            watcher.Raise(new IntPtr(42));
            App.WaitFor(() => heard == 22);
            Assert.Equal(22, heard);
        }
    }
}
