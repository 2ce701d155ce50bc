/*
 * MainModel holds the magnifier's user settings: lens radius, magnification, transparency, color,
 * crosshair style, gain, hotkeys and startup flags. Four of them (radius, transparency, color,
 * crosshairs) raise VisualPropertiesChanged from their setters, naming the one that changed, while
 * the rest are plain values. Radius, transparency and gain are range-checked in their setters, and
 * every other path (constructors, Copy, both readers) assigns through those setters, so the checks
 * apply everywhere. Settings persist two ways: through the application settings store
 * (WriteToSettings / ReadFromSettings) or through an XML file with a fixed element order
 * (WriteToXML / ReadFromXML). Both readers start from a default-constructed model and overwrite it
 * field by field.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AlreNor.Controls;

namespace PointingMagnifier
{
    public class MainModel
    {
        /// <summary>
        /// Holds only positive values, because the Radius setter discards anything below 1; the
        /// default is 60.
        /// </summary>
        private int _radius;
        /// <summary>
        /// The setter keeps this within 0.0 to 100.0 inclusive; the default is 0.5.
        /// </summary>
        private double _transparency;
        private Color _color;
        private CrosshairsStyle _crosshairs;
        /// <summary>
        /// Either -1 or a value from 1 to 20, as enforced by the MagnifiedGain setter.
        /// </summary>
        private int _gain;

        /// <summary>
        /// Each property has its own bit so values can be combined, and All is the four bits
        /// together; the setters in this class always raise the event with a single bit.
        /// </summary>
        [Flags]
        public enum VisualProperties
        {
            None         = 0x00,
            Radius       = 0x01,
            Transparency = 0x02,
            Color        = 0x04,
            Crosshairs   = 0x08,
            All          = 0x0F // Radius | Transparency | Color | Crosshairs
        }

        public int Radius
        {
            get
            {
                return _radius;
            }
            // Values of 0 or below are dropped without an error or an event; for example, Radius =
            // 0 on a default model leaves it at 60.
            set
            {
                // a negative or zero radius is not allowed
                if (value > 0)
                {
                    _radius = value;

                    // tell any who care that a VisualProperty changed
                    if (VisualPropertiesChanged != null)
                    {
                        VisualPropertiesChanged(this, VisualProperties.Radius);
                    }
                }
            }
        }

        /// <summary>
        /// Has no range check and raises no event, unlike the four visual properties.
        /// </summary>
        public double Magnification { get; set; }

        public double Transparency
        {
            get
            {
                return _transparency;
            }
            // A rejected value leaves the old one in place and raises no event; for example, 150.0
            // or -0.1 is ignored, and NaN also fails both comparisons.
            set
            {
                // only allow in range
                if (0.0 <= value && value <= 100.0)
                {
                    _transparency = value;

                    // tell any who care that a VisualProperty changed
                    if (VisualPropertiesChanged != null)
                    {
                        VisualPropertiesChanged(this, VisualProperties.Transparency);
                    }
                }
            }
        }

        public Color Color
        {
            get
            {
                return _color;
            }
            // Raises the event on every assignment, even when the new color equals the current
            // one.
            set
            {
                _color = value;

                // tell any who care that a VisualProperty changed
                if (VisualPropertiesChanged != null)
                {
                    VisualPropertiesChanged(this, VisualProperties.Color);
                }
            }
        }

        /// <summary>
        /// Saved as its integer value and cast back with no check when read, so reordering or
        /// renumbering the members changes the meaning of stored settings.
        /// </summary>
        public enum CrosshairsStyle
        {
            None = 0,
            Black,
            White,
            Invert
        }

        public CrosshairsStyle Crosshairs
        {
            get
            {
                return _crosshairs;
            }
            // Like Color, any assignment raises the event, with no range check on the enum value.
            set
            {
                _crosshairs = value;

                // tell any who care that a VisualProperty changed
                if (VisualPropertiesChanged != null)
                {
                    VisualPropertiesChanged(this, VisualProperties.Crosshairs);
                }
            }
        }

        public bool CursorOnStart { get; set; }
        public bool SettingsOnStart { get; set; }

        /// <summary>
        /// Raised synchronously inside the setter after the backing field is updated, so handlers
        /// reading the property see the new value.
        /// </summary>
        public event EventHandler<VisualProperties> VisualPropertiesChanged;

        public bool FocusOnMagnify { get; set; }

        /// <summary>
        /// Clamps instead of rejecting, and raises no event.
        /// </summary>
        public int MagnifiedGain
        {
            get
            {
                return _gain;
            }
            set
            {
                // -1 corresponds to Auto, e.g., NONE of the 20 menu entries are checked
                if (value < 1)
                {
                    value = -1;
                }
                else if(value > 20)
                {
                    value = 20;
                }

                _gain = value;
            }
        }

        public bool EscToLeave { get; set; }

        /// <summary>
        /// Each value combines a key code with modifier flags, such as F12 plus Shift, and is
        /// stored as text through KeyShortcut.
        /// </summary>
        public Keys CursorKeys   { get; set; }
        public Keys MagnifyKeys  { get; set; }
        public Keys SuppressKeys { get; set; }
        public Keys SettingsKeys { get; set; }

        /// <summary>
        /// Defaults go through the property setters, but no handler can be attached yet, so no
        /// events fire.
        /// </summary>
        public MainModel()
        {
            CursorOnStart       = true;
            SettingsOnStart     = true;
            Radius              = 60;
            Magnification       = 3.0;
            Transparency        = 0.5;
            Color               = Color.DodgerBlue;
            Crosshairs          = CrosshairsStyle.Black;
            FocusOnMagnify      = false;
            MagnifiedGain       = -1;
            EscToLeave          = true;
            CursorKeys          = Keys.F12;
            MagnifyKeys         = Keys.F12 | Keys.Shift;
            SuppressKeys        = Keys.ControlKey;
            SettingsKeys        = Keys.F12 | Keys.Control;
        }
        
        /// <summary>
        /// A new instance has no subscribers, so copying here raises no events; handlers on o are
        /// not carried over.
        /// </summary>
        public MainModel(MainModel o)
        {
            Copy(o);
        }

        /// <summary>
        /// Assigns through the setters, so calling this on a model that has subscribers raises four
        /// events, one each for Radius, Transparency, Color and Crosshairs, in that order. The
        /// values come from another MainModel and already passed the same checks, so none are
        /// dropped.
        /// </summary>
        public void Copy(MainModel o)
        {
            CursorOnStart       = o.CursorOnStart;
            SettingsOnStart     = o.SettingsOnStart;
            Radius              = o.Radius;
            Magnification       = o.Magnification;
            Transparency        = o.Transparency;
            Color               = o.Color;
            Crosshairs          = o.Crosshairs;
            FocusOnMagnify      = o.FocusOnMagnify;
            MagnifiedGain       = o.MagnifiedGain;
            EscToLeave          = o.EscToLeave;
            CursorKeys          = o.CursorKeys;
            MagnifyKeys         = o.MagnifyKeys;
            SuppressKeys        = o.SuppressKeys;
            SettingsKeys        = o.SettingsKeys;
        }

        /// <summary>
        /// Returns an independent instance with the same values and no event subscribers.
        /// </summary>
        public MainModel Copy()
        {
            return new MainModel(this);
        }

        /// <summary>
        /// Writes settings to the Properties.Settings.Default.
        /// </summary>
        public void WriteToSettings()
        {
            Properties.Settings.Default.CursorOnStart       = CursorOnStart;
            Properties.Settings.Default.SettingsOnStart     = SettingsOnStart;
            Properties.Settings.Default.Radius              = Radius;
            Properties.Settings.Default.Magnification       = Magnification;
            Properties.Settings.Default.Transparency        = Transparency;
            Properties.Settings.Default.Color               = Color;
            // The settings store keeps the crosshair style as a plain int, and ReadFromSettings
            // casts it back.
            Properties.Settings.Default.Crosshairs          = (int) Crosshairs;
            Properties.Settings.Default.FocusOnMagnify      = FocusOnMagnify;
            Properties.Settings.Default.MagnifiedGain       = MagnifiedGain;
            Properties.Settings.Default.EscToLeave          = EscToLeave;
            // Hotkeys are stored as strings produced by KeyShortcut and parsed back with
            // KeyShortcut.FromString.
            Properties.Settings.Default.CursorKeys          = KeyShortcut.ToString(CursorKeys);
            Properties.Settings.Default.MagnifyKeys         = KeyShortcut.ToString(MagnifyKeys);
            Properties.Settings.Default.SuppressKeys        = KeyShortcut.ToString(SuppressKeys);
            Properties.Settings.Default.SettingsKeys        = KeyShortcut.ToString(SettingsKeys);

            // Until Save runs, the assignments above change only the in-memory settings object.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Reads settings from Properties.Settings.Default and returns a new MainModel. If not found, defaults are used.
        /// </summary>
        /// <returns>A new MainModel.</returns>
        public static MainModel ReadFromSettings()
        {
            // Starting from defaults matters because a stored value that a setter rejects keeps
            // the default; for example, a stored Radius of 0 leaves Radius at 60.
            MainModel main                  = new MainModel();

            // Re-reads the stored values, so unsaved in-memory changes to the settings object are
            // discarded before copying.
            Properties.Settings.Default.Reload();

            main.CursorOnStart              = Properties.Settings.Default.CursorOnStart;
            main.SettingsOnStart            = Properties.Settings.Default.SettingsOnStart;
            main.Radius                     = Properties.Settings.Default.Radius;
            main.Magnification              = Properties.Settings.Default.Magnification;
            main.Transparency               = Properties.Settings.Default.Transparency;
            main.Color                      = Properties.Settings.Default.Color;
            // The int is cast without a range check, so any number becomes a CrosshairsStyle
            // value.
            main.Crosshairs                 = (CrosshairsStyle) Properties.Settings.Default.Crosshairs;
            main.FocusOnMagnify             = Properties.Settings.Default.FocusOnMagnify;
            main.MagnifiedGain              = Properties.Settings.Default.MagnifiedGain;
            main.EscToLeave                 = Properties.Settings.Default.EscToLeave;
            main.CursorKeys                 = KeyShortcut.FromString(Properties.Settings.Default.CursorKeys);
            main.MagnifyKeys                = KeyShortcut.FromString(Properties.Settings.Default.MagnifyKeys);
            main.SuppressKeys               = KeyShortcut.FromString(Properties.Settings.Default.SuppressKeys);
            main.SettingsKeys               = KeyShortcut.FromString(Properties.Settings.Default.SettingsKeys);

            return main;
        }

        /// <summary>
        /// Saves the model to an XML file for persistence.
        /// </summary>
        /// <param name="path">A full path to write to.</param>
        /// <returns>True if successful, false if not.</returns>
        public bool WriteToXML(String path)
        {
            // Stays true unless one of the catch blocks runs.
            bool success  = true;
            XmlTextWriter writer = null;

            try
            {
                // Created inside the try, so a bad path also returns false.
                writer = new XmlTextWriter(path, Encoding.UTF8);
                writer.Formatting = Formatting.Indented;

                // Writes the XML declaration with standalone set to yes before the root element.
                writer.WriteStartDocument(true);
                
                // start root
                writer.WriteStartElement("Pointing_Magnifier_2"); // version 2

                // start settings
                writer.WriteStartElement("CursorOnStart");
                writer.WriteAttributeString("bool", XmlConvert.ToString(CursorOnStart));
                writer.WriteEndElement();

                writer.WriteStartElement("SettingsOnStart");
                writer.WriteAttributeString("bool", XmlConvert.ToString(SettingsOnStart));
                writer.WriteEndElement();

                writer.WriteStartElement("Radius");
                writer.WriteAttributeString("int", XmlConvert.ToString(Radius));
                writer.WriteEndElement();

                writer.WriteStartElement("Magnification");
                // XmlConvert formats with invariant culture, so the file reads back the same
                // whatever the system locale.
                writer.WriteAttributeString("double", XmlConvert.ToString(Magnification));
                writer.WriteEndElement();

                writer.WriteStartElement("Transparency");
                writer.WriteAttributeString("double", XmlConvert.ToString(Transparency));
                writer.WriteEndElement();

                // Only red, green and blue are written, and ReadFromXML rebuilds the color with
                // FromArgb(r, g, b), so the alpha comes back as fully opaque.
                writer.WriteStartElement("Color");
                writer.WriteAttributeString("red", XmlConvert.ToString(Color.R));
                writer.WriteAttributeString("green", XmlConvert.ToString(Color.G));
                writer.WriteAttributeString("blue", XmlConvert.ToString(Color.B));
                writer.WriteEndElement();

                writer.WriteStartElement("Crosshairs");
                writer.WriteAttributeString("int", XmlConvert.ToString((int) Crosshairs));
                writer.WriteEndElement();

                writer.WriteStartElement("FocusOnMagnify");
                writer.WriteAttributeString("bool", XmlConvert.ToString(FocusOnMagnify));
                writer.WriteEndElement();

                writer.WriteStartElement("MagnifiedGain");
                writer.WriteAttributeString("int", XmlConvert.ToString(MagnifiedGain));
                writer.WriteEndElement();

                writer.WriteStartElement("EscToLeave");
                writer.WriteAttributeString("bool", XmlConvert.ToString(EscToLeave));
                writer.WriteEndElement();

                writer.WriteStartElement("CursorKeys");
                writer.WriteAttributeString("string", KeyShortcut.ToString(CursorKeys));
                writer.WriteEndElement();

                writer.WriteStartElement("MagnifyKeys");
                writer.WriteAttributeString("string", KeyShortcut.ToString(MagnifyKeys));
                writer.WriteEndElement();

                writer.WriteStartElement("SuppressKeys");
                writer.WriteAttributeString("string", KeyShortcut.ToString(SuppressKeys));
                writer.WriteEndElement();

                writer.WriteStartElement("SettingsKeys");
                writer.WriteAttributeString("string", KeyShortcut.ToString(SettingsKeys));
                writer.WriteEndElement();

                // end root
                writer.WriteEndElement();
            }
            catch (XmlException e)
            {
                // file writing problem
                Console.WriteLine(e);
                success = false;
            }
            catch (IOException ioe)
            {
                Console.WriteLine(ioe);
                success = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                success = false;
            }
            finally
            {
                if (writer != null)
                {
                    // Close flushes buffered output, so the file is complete only after this runs.
                    writer.Close();
                }
            }

            return success;
        }

        /// <summary>
        /// Restores the model from an XML file for persistence.
        /// </summary>
        /// <param name="path">A full path to read from.</param>
        /// <returns>MainModel read from file if successful, null if unsuccessful.</returns>
        public static MainModel ReadFromXML(String path)
        {
            // On any error the method returns null, not this default model.
            MainModel main = new MainModel();
            XmlTextReader reader = null;

            try
            {
                // Opened inside the try, so a missing or locked file also gives null.
                reader = new XmlTextReader(new StreamReader(path, Encoding.UTF8));
                // Skipping whitespace keeps the newlines and indentation of an indented file from
                // becoming nodes, so each Read below lands directly on the next element.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // With no resolver, the reader fetches no external resources named in the
                // document.
                reader.XmlResolver = null;

                // Skips the XML declaration so the root element can be checked.
                reader.MoveToContent();
                if (!reader.IsStartElement("Pointing_Magnifier_2"))
                {
                    throw new XmlException("XML format error: Expected the <Pointing_Magnifier_2> element.");
                }

                // Each setting was written as an empty element, so one Read moves from one sibling
                // to the next. An element with separate start and end tags would put an end node
                // in between and fail the next name check.
                reader.Read(); // move beyond root's start element
                if (reader.Name != "CursorOnStart")
                {
                    throw new XmlException("XML format error: Expected the <CursorOnStart /> element.");
                }
                // A missing attribute gives null from GetAttribute, and the conversion then
                // throws; the general catch below turns that into a null result.
                main.CursorOnStart = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

                reader.Read();
                if (reader.Name != "SettingsOnStart")
                {
                    throw new XmlException("XML format error: Expected the <SettingsOnStart /> element.");
                }
                main.SettingsOnStart = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

                reader.Read();
                if (reader.Name != "Radius")
                {
                    throw new XmlException("XML format error: Expected the <Radius /> element.");
                }
                // Goes through the setter, so a non-positive value in the file is ignored rather
                // than rejected; for example, "-5" leaves the default 60.
                main.Radius = XmlConvert.ToInt32(reader.GetAttribute("int"));

                reader.Read();
                if (reader.Name != "Magnification")
                {
                    throw new XmlException("XML format error: Expected the <Magnification /> element.");
                }
                main.Magnification = XmlConvert.ToDouble(reader.GetAttribute("double"));

                reader.Read();
                if (reader.Name != "Transparency")
                {
                    throw new XmlException("XML format error: Expected the <Transparency /> element.");
                }
                // An out-of-range value such as 250 is ignored by the setter, which keeps the
                // default 0.5.
                main.Transparency = XmlConvert.ToDouble(reader.GetAttribute("double"));

                reader.Read();
                if (reader.Name != "Color")
                {
                    throw new XmlException("XML format error: Expected the <Color /> element.");
                }
                // Color.FromArgb throws for a component outside 0 to 255, which makes the whole
                // read return null.
                int r = XmlConvert.ToInt32(reader.GetAttribute("red"));
                int g = XmlConvert.ToInt32(reader.GetAttribute("green"));
                int b = XmlConvert.ToInt32(reader.GetAttribute("blue"));
                main.Color = Color.FromArgb(r, g, b);

                reader.Read();
                if (reader.Name != "Crosshairs")
                {
                    throw new XmlException("XML format error: Expected the <Crosshairs /> element.");
                }
                // No range check, so an unknown number yields an undefined CrosshairsStyle value,
                // not an error.
                main.Crosshairs = (CrosshairsStyle) XmlConvert.ToInt32(reader.GetAttribute("int"));

                reader.Read();
                if (reader.Name != "FocusOnMagnify")
                {
                    throw new XmlException("XML format error: Expected the <FocusOnMagnify /> element.");
                }
                main.FocusOnMagnify = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

                reader.Read();
                if (reader.Name != "MagnifiedGain")
                {
                    throw new XmlException("XML format error: Expected the <MagnifiedGain /> element.");
                }
                // The setter clamps instead of failing; for example, 42 in the file becomes 20 and
                // 0 becomes -1.
                main.MagnifiedGain = XmlConvert.ToInt32(reader.GetAttribute("int"));

                reader.Read();
                if (reader.Name != "EscToLeave")
                {
                    throw new XmlException("XML format error: Expected the <EscToLeave /> element.");
                }
                main.EscToLeave = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

                reader.Read();
                if (reader.Name != "CursorKeys")
                {
                    throw new XmlException("XML format error: Expected the <CursorKeys /> element.");
                }
                // The text is passed to KeyShortcut.FromString as read.
                main.CursorKeys = KeyShortcut.FromString(reader.GetAttribute("string"));

                reader.Read();
                if (reader.Name != "MagnifyKeys")
                {
                    throw new XmlException("XML format error: Expected the <MagnifyKeys /> element.");
                }
                main.MagnifyKeys = KeyShortcut.FromString(reader.GetAttribute("string"));

                reader.Read();
                if (reader.Name != "SuppressKeys")
                {
                    throw new XmlException("XML format error: Expected the <SuppressKeys /> element.");
                }
                main.SuppressKeys = KeyShortcut.FromString(reader.GetAttribute("string"));

                reader.Read();
                if (reader.Name != "SettingsKeys")
                {
                    throw new XmlException("XML format error: Expected the <SettingsKeys /> element.");
                }
                main.SettingsKeys = KeyShortcut.FromString(reader.GetAttribute("string"));

                reader.Read(); // move beyond the last setting element
                // Requires the root's end tag right after the last setting. Anything after that
                // end tag is never read.
                if ((reader.Name != "Pointing_Magnifier_2") || (reader.NodeType != XmlNodeType.EndElement))
                {
                    throw new XmlException("XML format error: Expected the </Pointing_Magnifier_2> element.");
                }
            }
            catch (XmlException e)
            {
                Console.WriteLine(e);
                main = null; // fail silently if file-reading problem (but indicate so with null)
            }
            catch (IOException ioe)
            {
                Console.WriteLine(ioe);
                main = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                main = null;
            }
            finally
            {
                // The reader is null here only if opening the file threw, since the constructor is
                // the first statement in the try.
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return main;
        }
    }
}
