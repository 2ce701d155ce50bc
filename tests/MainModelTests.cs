using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// MainModel's rules and its XML settings file (File > Save Settings As and Open Settings).
    /// </summary>
    public class MainModelTests
    {
        [Fact]
        public void SaveSettingsAsThenOpenSettingsGivesBackTheSameSettings()
        {
            MainModel model = new MainModel();
            model.CursorOnStart = false;
            model.Radius = 120;
            model.Magnification = 4.5;
            model.DragBorderPct = 0.3;
            model.ClickThruTime = 700;
            model.Transparency = 0.2;
            model.Color = Color.FromArgb(10, 20, 30);
            model.Crosshairs = MainModel.CrosshairsStyle.None;
            model.BringToTopOnMagnify = true;
            model.MagnifiedGain = 3;
            model.ArrowNudge = -120;
            model.CursorKeys = Keys.Alt | Keys.Shift | Keys.F2;
            model.SuppressKeys = Keys.None;
            // GetTempFileName creates an empty file, which WriteToXML overwrites; the finally
            // removes it.
            string path = Path.GetTempFileName();
            try
            {
                Assert.True(model.WriteToXML(path));
                MainModel read = MainModel.ReadFromXML(path);
                Assert.False(read.CursorOnStart);
                // SettingsOnStart, EscToLeave, MagnifyKeys and SettingsKeys were never set. These
                // checks show the defaults survive the round trip.
                Assert.True(read.SettingsOnStart);
                Assert.Equal(120, read.Radius);
                Assert.Equal(4.5, read.Magnification);
                Assert.Equal(0.3, read.DragBorderPct);
                Assert.Equal(700, read.ClickThruTime);
                Assert.Equal(0.2, read.Transparency);
                Assert.Equal(Color.FromArgb(10, 20, 30), read.Color);
                Assert.Equal(MainModel.CrosshairsStyle.None, read.Crosshairs);
                Assert.True(read.BringToTopOnMagnify);
                Assert.Equal(3, read.MagnifiedGain);
                Assert.True(read.EscToLeave);
                Assert.Equal(-120, read.ArrowNudge);
                Assert.Equal(Keys.Alt | Keys.Shift | Keys.F2, read.CursorKeys);
                Assert.Equal(Keys.Control | Keys.F11, read.MagnifyKeys);
                // Keys.None has to come back as None, not be dropped or replaced by a default.
                Assert.Equal(Keys.None, read.SuppressKeys);
                Assert.Equal(Keys.Shift | Keys.F11, read.SettingsKeys);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// A file from version 2, one holding only another setting, one with an unreadable bool,
        /// and a missing file all give null rather than an exception.
        /// </summary>
        [Theory]
        [InlineData("<Pointing_Magnifier_2><CursorOnStart bool=\"true\" /></Pointing_Magnifier_2>")]
        [InlineData("<Pointing_Magnifier_3><SettingsOnStart bool=\"true\" /></Pointing_Magnifier_3>")]
        [InlineData("<Pointing_Magnifier_3><CursorOnStart bool=\"maybe\" /></Pointing_Magnifier_3>")]
        [InlineData(null)] // no file at all
        public void OpenSettingsGivesNullForAFileThatIsNotAPointingMagnifier3File(string xml)
        {
            string path = Path.GetTempFileName();
            try
            {
                if (xml == null)
                {
                    // GetTempFileName made the file, so it is deleted to leave a path naming
                    // nothing.
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllText(path, xml);
                }
                Assert.Null(MainModel.ReadFromXML(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SettersKeepTheirRangesAndRaiseOneVisualChangeEach()
        {
            MainModel model = new MainModel();
            List<MainModel.VisualProperties> raised = new List<MainModel.VisualProperties>();
            model.VisualPropertiesChanged += (s, e) => raised.Add(e);

            // These three values are refused. A fresh model's 75, 0.15 and 0.5 stay, and no event
            // is raised.
            model.Radius = 0;
            model.DragBorderPct = 0.4;
            model.Transparency = 0.05;
            Assert.Equal(75, model.Radius);
            Assert.Equal(0.15, model.DragBorderPct);
            Assert.Equal(0.5, model.Transparency);
            Assert.Empty(raised);

            // Gain has no 0: setting 0 gives -1, and 25 is pinned to 20.
            model.MagnifiedGain = 0;
            Assert.Equal(-1, model.MagnifiedGain);
            model.MagnifiedGain = 25;
            Assert.Equal(20, model.MagnifiedGain);

            model.Radius = 50;
            model.DragBorderPct = 0.35;
            model.Transparency = 0.9;
            model.Color = Color.Red;
            model.Crosshairs = MainModel.CrosshairsStyle.White;
            // Gain raises no visual change. Every other setter raises exactly one, in the order
            // set.
            Assert.Equal(new[] { MainModel.VisualProperties.Radius, MainModel.VisualProperties.DragBorder,
                MainModel.VisualProperties.Transparency, MainModel.VisualProperties.Color,
                MainModel.VisualProperties.Crosshairs }, raised.ToArray());
        }
    }
}
