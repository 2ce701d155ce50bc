using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlreNor.Controls;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// The settings window: loading the stored settings, the user's changes reaching MainModel,
    /// saving on exit, Hide Window and the About box.
    /// </summary>
    public class SettingsWindowTests
    {
        [Fact]
        public void LoadsStoredSettingsIntoItsControls()
        {
            MainModel stored = new MainModel();
            stored.Radius = 100;
            stored.Magnification = 2.5;
            stored.Transparency = 0.4;
            stored.Color = Color.Red;
            stored.Crosshairs = MainModel.CrosshairsStyle.White;
            stored.MagnifiedGain = 7;
            stored.ArrowNudge = -30;
            stored.CursorKeys = Keys.F5;
            stored.CursorOnStart = false;
            MainForm form = App.Start(stored);
            try
            {
                Assert.Equal(100m, App.Get<NumericUpDown>(form, "numRadius").Value);
                Assert.Equal(2.5m, App.Get<NumericUpDown>(form, "numMagnification").Value);
                Assert.Equal(0.4m, App.Get<NumericUpDown>(form, "numTransparency").Value);
                Assert.Equal(Color.Red.ToArgb(), App.Get<Button>(form, "cmdColor").BackColor.ToArgb());
                // White sits at index 1 in the combo; UserChangesReachTheModel shows Invert at 2.
                Assert.Equal(1, App.Get<ComboBox>(form, "cboCrosshairs").SelectedIndex);
                // A gain of 7 checks the speed box and puts 7 on the track bar.
                Assert.True(App.Get<CheckBox>(form, "chkSpeed").Checked);
                Assert.Equal(7, App.Get<TrackBar>(form, "trkSpeed").Value);
                // A negative nudge means arrows are off, and the box shows its size: -30 shows 30,
                // unchecked.
                Assert.False(App.Get<CheckBox>(form, "chkArrows").Checked);
                Assert.Equal(30m, App.Get<NumericUpDown>(form, "numArrows").Value);
                Assert.Equal(Keys.F5, App.Get<KeyShortcut>(form, "keyCursor").Shortcut);
                // The button says Show because the cursor starts Off, and it names the shortcut.
                Assert.Equal("Show Circular &Cursor (F5)", App.Get<Button>(form, "cmdCursor").Text);
                Assert.Equal(CursorForm.CursorMode.Off, App.Cursor(form).Mode);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void RadiusAndMagnificationLimitEachOther()
        {
            MainForm form = App.Start();
            try
            {
                NumericUpDown radius = App.Get<NumericUpDown>(form, "numRadius");
                NumericUpDown magnification = App.Get<NumericUpDown>(form, "numMagnification");
                // The smallest screen is 1280 x 1024, so the side is 1024.
                radius.Value = 300;
                // 1024 / (2 × 300) ≈ 1.707, kept to one decimal as 1.7.
                Assert.Equal(1.7m, magnification.Maximum);
                // The value drops to the new maximum, and the model follows.
                Assert.Equal(1.7m, magnification.Value);
                Assert.Equal(1.7, form.Model.Magnification);
                Assert.Equal(300, form.Model.Radius);
                // 1024 / (2 × 1.7) ≈ 301.2, giving 301.
                Assert.Equal(301m, radius.Maximum);

                magnification.Value = 1.5m;
                // 1024 / (2 × 1.5) ≈ 341.3, giving 341.
                Assert.Equal(341m, radius.Maximum);

                // An Up click that changes nothing shows why.
                radius.Value = radius.Maximum;
                ((EnterEscNumericUpDown)radius).UpButton();
                Assert.Equal("Maximum Radius Reached", App.Field<ShowOnceToolTip>(form, "ttRadMag").ToolTipTitle);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void UserChangesReachTheModel()
        {
            MainForm form = App.Start();
            try
            {
                App.Get<NumericUpDown>(form, "numTransparency").Value = 0.25m;
                App.Get<Button>(form, "cmdColor").BackColor = Color.Green;
                App.Get<ComboBox>(form, "cboCrosshairs").SelectedIndex = 2;
                App.Get<CheckBox>(form, "chkSpeed").Checked = true;
                App.Get<TrackBar>(form, "trkSpeed").Value = 12;
                Assert.Equal(0.25, form.Model.Transparency);
                Assert.Equal(Color.Green, form.Model.Color);
                Assert.Equal(MainModel.CrosshairsStyle.Invert, form.Model.Crosshairs);
                Assert.Equal(10, form.Model.MagnifiedGain);
                App.Get<CheckBox>(form, "chkSpeed").Checked = false;
                // Unchecking the speed box sets gain to -1 whatever the track bar shows.
                Assert.Equal(-1, form.Model.MagnifiedGain);

                // A base key picked by the user in the shortcut picker.
                KeyShortcut picker = App.Get<KeyShortcut>(form, "keyCursor");
                App.Get<ComboBox>(picker, "cboKey").SelectedItem = Keys.F6;
                App.Get<CheckBox>(picker, "chkAlt").Checked = true;
                Assert.Equal(Keys.Alt | Keys.F6, form.Model.CursorKeys);
                // The cursor is on by default, so the button offers to hide it, with the new
                // shortcut.
                Assert.Equal("Hide Circular &Cursor (Alt+F6)", App.Get<Button>(form, "cmdCursor").Text);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void ArrowNudgeFollowsTheCheckboxAndTheDistance()
        {
            MainForm form = App.Start();
            try
            {
                CheckBox arrows = App.Get<CheckBox>(form, "chkArrows");
                NumericUpDown distance = App.Get<NumericUpDown>(form, "numArrows");
                arrows.Checked = false;
                // Unchecking stores the negated distance: the default 50 becomes -50.
                Assert.Equal(-50, form.Model.ArrowNudge);
                Assert.False(distance.Enabled);
                arrows.Checked = true;
                distance.Value = 120;
                Assert.Equal(120, form.Model.ArrowNudge);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void OpenSettingsAppliesTheFilesSettings()
        {
            MainModel stored = new MainModel();
            stored.MagnifiedGain = 7;
            stored.ArrowNudge = -30;
            MainForm form = App.Start(stored);
            try
            {
                // What File > Open Settings applies once the user says Yes; the speed and arrow
                // checkboxes stay as they are.
                MainModel file = new MainModel();
                file.MagnifiedGain = 12;
                file.ArrowNudge = -80;
                // LoadModelValues is private and named here by string. If it is renamed, this
                // fails at run time, not at compile time.
                typeof(MainForm).GetMethod("LoadModelValues", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { file });
                Assert.Equal(12, App.Get<TrackBar>(form, "trkSpeed").Value);
                Assert.Equal(12, form.Model.MagnifiedGain);
                // The file's -80 shows as 80 in the box and stays -80 in the model.
                Assert.Equal(80m, App.Get<NumericUpDown>(form, "numArrows").Value);
                Assert.Equal(-80, form.Model.ArrowNudge);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void ExitSavesTheSettingsAndTheNextStartReadsThem()
        {
            MainForm form = App.Start();
            App.Get<NumericUpDown>(form, "numRadius").Value = 90;
            App.Get<NumericUpDown>(form, "numArrows").Value = 80;
            App.Get<CheckBox>(form, "chkArrows").Checked = false;
            App.Get<ComboBox>(App.Get<KeyShortcut>(form, "keyCursor"), "cboKey").SelectedItem = Keys.F7;
            // Exit writes the settings before the form closes.
            App.Get<Button>(form, "cmdExit").PerformClick();
            App.Close(form);
            Assert.True(form.IsDisposed);

            MainForm next = App.Open();
            try
            {
                Assert.Equal(90, next.Model.Radius);
                // A distance of 80 with the box unchecked is stored as -80.
                Assert.Equal(-80, next.Model.ArrowNudge);
                Assert.Equal(Keys.F7, next.Model.CursorKeys);
                Assert.Equal(90m, App.Get<NumericUpDown>(next, "numRadius").Value);
                Assert.Equal(80m, App.Get<NumericUpDown>(next, "numArrows").Value);
                Assert.False(App.Get<CheckBox>(next, "chkArrows").Checked);
            }
            finally
            {
                App.Close(next);
            }
        }

        [Fact]
        public void HideWindowHidesTheSettingsWindow()
        {
            MainForm form = App.Start();
            Assert.True(form.Visible);
            App.Get<Button>(form, "cmdHide").PerformClick();
            // Visible is checked only after the pending messages are handled.
            App.Pump();
            Assert.False(form.Visible);
            Assert.False(form.IsDisposed);
            // Exit still closes the hidden window, and the cursor with it.
            App.Close(form);
            Assert.True(form.IsDisposed);
            // Closing the form also disposes its cursor.
            Assert.True(App.Cursor(form).IsDisposed);
        }

        [Fact]
        public void SettingsWindowSwitchedOffOnStartIsHidden()
        {
            MainModel stored = new MainModel();
            stored.SettingsOnStart = false;
            MainForm form = App.Start(stored);
            try
            {
                // Pending messages are handled before visibility is checked.
                App.Pump();
                Assert.False(form.Visible);
                // The settings window is hidden, but CursorOnStart still defaults to on.
                Assert.Equal(CursorForm.CursorMode.On, App.Cursor(form).Mode);
            }
            finally
            {
                App.Close(form);
            }
        }

        [Fact]
        public void AboutBoxBuildsItsPageFromTheAssemblyAttributes()
        {
            AboutForm about = new AboutForm();
            // The page path is read before Show, because closing the box deletes the file.
            string page = App.Field<string>(about, "AboutFilePath");
            about.Show();
            App.Pump();
            string html = File.ReadAllText(page);
            about.Close();
            App.Pump();
            Assert.Contains("<B>Pointing Magnifier 3</B>", html);
            Assert.Contains("Program: Pointing Magnifier<BR/>", html);
            Assert.Contains("Version: 3.0.0.0<BR/>", html);
            Assert.Contains("Copyright © Example University<BR/>", html);
            Assert.Contains("Example University</P>", html);
            // Closing the box removes the page it wrote.
            Assert.False(File.Exists(page));
        }
    }
}
