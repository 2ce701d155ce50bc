/*
 * Holds the magnifier's user options, checks ranges on some of them in their setters, and reports
 * changes to the five visual options through VisualPropertiesChanged, with one flag per change. A
 * default-constructed model carries the same defaults as the DefaultSettingValue attributes in
 * Properties.Settings. Copy moves every option between models through the setters, so their checks
 * and events apply. Options round-trip two ways: through the shared Settings.Default, where the
 * crosshair style is stored as an int and key combinations as strings, or through a flat XML file
 * whose elements must appear in one fixed order. Both readers start from a default model, so a
 * stored value that a setter rejects leaves the default in place.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace PointingMagnifier {
  public class MainModel {

    #region Members: Private


    /// <summary>
    /// Backs Radius; stays 0 until a positive value is assigned, as in the copy constructor before
    /// Copy runs.
    /// </summary>
    private int _radius;

    /// <summary>
    /// Stored as a fraction: the setter keeps it between 0.05 and 0.35, and the default is 0.15.
    /// </summary>
    private double _dragBorder;

    private double _transparency;

    private System.Drawing.Color _color;

    private CrosshairsStyle _crosshairs;

    /// <summary>
    /// Always -1 or a value from 1 to 20, because the MagnifiedGain setter clamps every assignment;
    /// changes to it raise no event.
    /// </summary>
    private int _gain;

    #endregion


    #region Members: Public


    /// <summary>
    /// Persisted as its int value in both settings and XML, so None is saved as -1 and the settings
    /// default 0 loads as Black; renumbering members would change what saved values load as.
    /// </summary>
    public enum CrosshairsStyle {
      None = -1,
      Black = 0,
      White = 1,
      Invert = 2
    }


    [Flags]//use as bit flags
    public enum VisualProperties {
      None = 0,
      Radius = 1,
      DragBorder = 2,
      Transparency = 4,
      Color = 8,
      Crosshairs = 16,
      /// <summary>
      /// All is 1|2|4|8|16 = 31; the setters shown only ever raise a single flag, so a handler that
      /// tests with a mask works for both single flags and All.
      /// </summary>
      All = Radius | DragBorder | Transparency | Color | Crosshairs
    }


    #endregion


    #region Properties: Getters and Setters


    public bool CursorOnStart { get; set; }


    public bool SettingsOnStart { get; set; }


    /// <summary>
    /// A value of zero or less is dropped without error and without an event, keeping the previous
    /// radius; there is no upper bound.
    /// </summary>
    public int Radius {
      get { return _radius; }
      set {
        if (0 < value) {
          _radius = value;

          VisualPropertiesChanged?.Invoke(this, VisualProperties.Radius);
        }
      }
    }//Radius


    /// <summary>
    /// Not range-checked and not a visual property, so setting it raises no event.
    /// </summary>
    public double Magnification { get; set; }


    public double DragBorderPct {
      get { return _dragBorder; }
      set {
        // Inclusive range: 0.05 and 0.35 are accepted, while 0.04 or 0.5 are ignored and the old
        // value stays; the event fires only when a value is accepted.
        if (0.05 <= value && value <= 0.35) {
          _dragBorder = value;

          VisualPropertiesChanged?.Invoke(this, VisualProperties.DragBorder);
        }
      }
    }//DragBorderPct...


    public int ClickThruTime { get; set; }


    public double Transparency {
      get { return _transparency; }
      set {
        // Same pattern as DragBorderPct with the range 0.10 to 0.90; for example, 0.95 is ignored
        // and the previous value, 0.50 by default, remains.
        if (0.10 <= value && value <= 0.90) {
          _transparency = value;

          VisualPropertiesChanged?.Invoke(this, VisualProperties.Transparency);
        }
      }
    }


    public System.Drawing.Color Color {
      get { return _color; }
      set {
        // No check and no equality test: every assignment raises the event, even when the color is
        // unchanged.
        _color = value;

        VisualPropertiesChanged?.Invoke(this, VisualProperties.Color);
      }
    }


    public CrosshairsStyle Crosshairs {
      get { return _crosshairs; }
      set {
        // No check and no equality test, so every assignment raises the event, even when the style
        // is unchanged.
        _crosshairs = value;

        VisualPropertiesChanged?.Invoke(this, VisualProperties.Crosshairs);
      }
    }//Crosshairs


    public bool BringToTopOnMagnify { get; set; }


    /// <summary>
    /// Clamps rather than rejects: 0 or -5 become -1, 25 becomes 20 and 7 stays 7, so after any
    /// assignment the value is -1 or in 1..20.
    /// </summary>
    public int MagnifiedGain {
      get { return _gain; }
      set {
        if (value < 1) {//immediate formatting (feature, not bug)
          value = -1;
        }
        else if (value > 20) {
          value = 20;
        }

        _gain = value;
      }
    }//MagnifiedGain


    public bool EscToLeave { get; set; }


    public int ArrowNudge { get; set; }


    public Keys CursorKeys { get; set; }


    public Keys MagnifyKeys { get; set; }


    public Keys SuppressKeys { get; set; }


    public Keys SettingsKeys { get; set; }


    #endregion


    #region Events


    /// <summary>
    /// Raised synchronously inside the setter, with this model as sender and the single flag of the
    /// property that changed. Handlers attached after construction never see the constructor's
    /// assignments.
    /// </summary>
    public event EventHandler<VisualProperties> VisualPropertiesChanged;


    #endregion

    #region Constructors


    /// <summary>
    /// Each option is set through its property, so the checks apply; no handler can be attached
    /// yet, so no events fire. The readers rely on these values whenever a stored value is rejected
    /// by a setter.
    /// </summary>
    public MainModel() {
      CursorOnStart = true;
      SettingsOnStart = true;
      Radius = 75;
      Magnification = 3.0;
      DragBorderPct = 0.15;
      ClickThruTime = 485;
      Transparency = 0.50;
      Color = System.Drawing.Color.DodgerBlue;
      Crosshairs = CrosshairsStyle.Black;
      BringToTopOnMagnify = false;
      MagnifiedGain = -1;
      EscToLeave = true;
      ArrowNudge = 50;
      CursorKeys = Keys.F11;
      // Combines a key code with the Control modifier flag, whereas SuppressKeys below is the Ctrl
      // key itself, given as a key code.
      MagnifyKeys = Keys.F11 | Keys.Control;
      SuppressKeys = Keys.ControlKey;
      SettingsKeys = Keys.F11 | Keys.Shift;
    }//()


    /// <summary>
    /// Does not chain to the default constructor: fields start at their type defaults and Copy
    /// overwrites every option, so any option left out of Copy would stay 0 or false. Handlers
    /// attached to o are not carried over.
    /// </summary>
    public MainModel(MainModel o) {
      Copy(o);
    }//(MainModel)


    #endregion


    #region Methods: Public


    /// <summary>
    /// Assigns through the setters, so this model's handlers receive one VisualPropertiesChanged
    /// per accepted visual value, in the order Radius, DragBorder, Transparency, Color, Crosshairs.
    /// </summary>
    public void Copy(MainModel o) {
      CursorOnStart = o.CursorOnStart;
      SettingsOnStart = o.SettingsOnStart;
      Radius = o.Radius;
      Magnification = o.Magnification;
      DragBorderPct = o.DragBorderPct;
      ClickThruTime = o.ClickThruTime;
      Transparency = o.Transparency;
      Color = o.Color;
      Crosshairs = o.Crosshairs;
      BringToTopOnMagnify = o.BringToTopOnMagnify;
      MagnifiedGain = o.MagnifiedGain;
      EscToLeave = o.EscToLeave;
      ArrowNudge = o.ArrowNudge;
      CursorKeys = o.CursorKeys;
      MagnifyKeys = o.MagnifyKeys;
      SuppressKeys = o.SuppressKeys;
      SettingsKeys = o.SettingsKeys;
    }//Copy


    /// <summary>
    /// Every field is a value type (Color is a struct, Keys an enum), so the new model shares no
    /// option state with this one.
    /// </summary>
    public MainModel Copy() {
      return new MainModel(this);
    }//Copy


    /// <summary>
    /// Writes into the process-wide Settings.Default and then saves. The crosshair style goes in as
    /// its int, and each key combination as the string KeyShortcut.ToString produces, which
    /// ReadFromSettings turns back with KeyShortcut.FromString.
    /// </summary>
    public void WriteToSettings() {
      Properties.Settings.Default.CursorOnStart = CursorOnStart;
      Properties.Settings.Default.SettingsOnStart = SettingsOnStart;
      Properties.Settings.Default.Radius = Radius;
      Properties.Settings.Default.Magnification = Magnification;
      Properties.Settings.Default.DragBorderPct = DragBorderPct;
      Properties.Settings.Default.ClickThruTime = ClickThruTime;
      Properties.Settings.Default.Transparency = Transparency;
      Properties.Settings.Default.Color = Color;
      Properties.Settings.Default.Crosshairs = (int)Crosshairs;
      Properties.Settings.Default.BringToTopOnMagnify = BringToTopOnMagnify;
      Properties.Settings.Default.MagnifiedGain = MagnifiedGain;
      Properties.Settings.Default.EscToLeave = EscToLeave;
      Properties.Settings.Default.ArrowNudge = ArrowNudge;
      Properties.Settings.Default.CursorKeys = AlreNor.Controls.KeyShortcut.ToString(CursorKeys);
      Properties.Settings.Default.MagnifyKeys = AlreNor.Controls.KeyShortcut.ToString(MagnifyKeys);
      Properties.Settings.Default.SuppressKeys = AlreNor.Controls.KeyShortcut.ToString(SuppressKeys);
      Properties.Settings.Default.SettingsKeys = AlreNor.Controls.KeyShortcut.ToString(SettingsKeys);

      // Save persists the user-scoped values; without it, the assignments above would live only in
      // memory.
      Properties.Settings.Default.Save();
    }//WriteToSettings


    /// <summary>
    /// Starts from defaults, so a stored value a setter rejects, such as a radius of 0 or a
    /// transparency of 0.95, falls back to the constructor's value instead of zero.
    /// </summary>
    public static MainModel ReadFromSettings() {
      MainModel result = new MainModel();

      // Reload discards unsaved in-memory changes to Settings.Default and rereads the stored
      // values, so the result reflects what was last saved.
      Properties.Settings.Default.Reload();

      result.CursorOnStart = Properties.Settings.Default.CursorOnStart;
      result.SettingsOnStart = Properties.Settings.Default.SettingsOnStart;
      result.Radius = Properties.Settings.Default.Radius;
      result.Magnification = Properties.Settings.Default.Magnification;
      result.DragBorderPct = Properties.Settings.Default.DragBorderPct;
      result.ClickThruTime = Properties.Settings.Default.ClickThruTime;
      result.Transparency = Properties.Settings.Default.Transparency;
      result.Color = Properties.Settings.Default.Color;
      result.Crosshairs = (CrosshairsStyle)Properties.Settings.Default.Crosshairs;
      result.BringToTopOnMagnify = Properties.Settings.Default.BringToTopOnMagnify;
      result.MagnifiedGain = Properties.Settings.Default.MagnifiedGain;
      result.EscToLeave = Properties.Settings.Default.EscToLeave;
      result.ArrowNudge = Properties.Settings.Default.ArrowNudge;
      result.CursorKeys = AlreNor.Controls.KeyShortcut.FromString(Properties.Settings.Default.CursorKeys);
      result.MagnifyKeys = AlreNor.Controls.KeyShortcut.FromString(Properties.Settings.Default.MagnifyKeys);
      result.SuppressKeys = AlreNor.Controls.KeyShortcut.FromString(Properties.Settings.Default.SuppressKeys);
      result.SettingsKeys = AlreNor.Controls.KeyShortcut.FromString(Properties.Settings.Default.SettingsKeys);

      return result;
    }//ReadFromSettings


    /// <summary>
    /// Writes one empty element per option, each holding its value in an attribute named for its
    /// type, in the same order that ReadFromXML checks. Returns false and prints the exception on
    /// any failure; the finally block closes the writer whenever it was created.
    /// </summary>
    public bool WriteToXML(string path) {
      bool result = true;
      XmlTextWriter writer = null;

      try {
        // Created inside the try, so a bad path also returns false.
        writer = new XmlTextWriter(path, Encoding.UTF8);
        writer.Formatting = Formatting.Indented;

        // The true argument marks the document standalone in the XML declaration.
        writer.WriteStartDocument(true);

        writer.WriteStartElement("Pointing_Magnifier_3");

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
        writer.WriteAttributeString("double", XmlConvert.ToString(Magnification));
        writer.WriteEndElement();

        writer.WriteStartElement("DragBorderPct");
        writer.WriteAttributeString("double", XmlConvert.ToString(DragBorderPct));
        writer.WriteEndElement();

        writer.WriteStartElement("ClickThruTime");
        writer.WriteAttributeString("int", XmlConvert.ToString(ClickThruTime));
        writer.WriteEndElement();

        writer.WriteStartElement("Transparency");
        writer.WriteAttributeString("double", XmlConvert.ToString(Transparency));
        writer.WriteEndElement();

        writer.WriteStartElement("Color");
        // Only red, green and blue are written, so alpha is lost, and a named color such as
        // DodgerBlue comes back as an unnamed opaque color with the same components.
        writer.WriteAttributeString("red", XmlConvert.ToString(Color.R));
        writer.WriteAttributeString("green", XmlConvert.ToString(Color.G));
        writer.WriteAttributeString("blue", XmlConvert.ToString(Color.B));
        writer.WriteEndElement();

        writer.WriteStartElement("Crosshairs");
        writer.WriteAttributeString("int", XmlConvert.ToString((int)Crosshairs));
        writer.WriteEndElement();

        writer.WriteStartElement("BringToTopOnMagnify");
        writer.WriteAttributeString("bool", XmlConvert.ToString(BringToTopOnMagnify));
        writer.WriteEndElement();

        writer.WriteStartElement("MagnifiedGain");
        writer.WriteAttributeString("int", XmlConvert.ToString(MagnifiedGain));
        writer.WriteEndElement();

        writer.WriteStartElement("EscToLeave");
        writer.WriteAttributeString("bool", XmlConvert.ToString(EscToLeave));
        writer.WriteEndElement();

        writer.WriteStartElement("ArrowNudge");
        writer.WriteAttributeString("int", XmlConvert.ToString(ArrowNudge));
        writer.WriteEndElement();

        writer.WriteStartElement("CursorKeys");
        writer.WriteAttributeString("string", AlreNor.Controls.KeyShortcut.ToString(CursorKeys));
        writer.WriteEndElement();

        writer.WriteStartElement("MagnifyKeys");
        writer.WriteAttributeString("string", AlreNor.Controls.KeyShortcut.ToString(MagnifyKeys));
        writer.WriteEndElement();

        writer.WriteStartElement("SuppressKeys");
        writer.WriteAttributeString("string", AlreNor.Controls.KeyShortcut.ToString(SuppressKeys));
        writer.WriteEndElement();

        writer.WriteStartElement("SettingsKeys");
        writer.WriteAttributeString("string", AlreNor.Controls.KeyShortcut.ToString(SettingsKeys));
        writer.WriteEndElement();

        writer.WriteEndElement();//</Pointing_Magnifier_3>
      }
      catch (XmlException e) {
        Console.WriteLine(e);
        result = false;
      }
      catch (IOException e) {
        Console.WriteLine(e);
        result = false;
      }
      catch (Exception e) {
        Console.WriteLine(e);
        result = false;
      }
      finally {
        if (writer != null)
          writer.Close();
      }

      return result;
    }//WriteToXML


    /// <summary>
    /// Returns a fully read model, or null on any failure after printing the exception; a partly
    /// filled model is never returned, because each catch replaces result with null.
    /// </summary>
    public static MainModel ReadFromXML(string path) {
      MainModel result = new MainModel();
      XmlTextReader reader = null;

      try {
        // Opened inside the try, so a missing or unreadable file also gives null.
        reader = new XmlTextReader(new StreamReader(path, Encoding.UTF8));
        // Without whitespace nodes, each Read moves from one element straight to the next, despite
        // the indented output of WriteToXML.
        reader.WhitespaceHandling = WhitespaceHandling.None;
        // A DTD raises an XmlException instead of being processed, and with no resolver set, no
        // external resource is fetched.
        reader.DtdProcessing = DtdProcessing.Prohibit;
        reader.XmlResolver = null;

        // MoveToContent skips the XML declaration, so the check below sees the root element.
        reader.MoveToContent();
        if (!reader.IsStartElement("Pointing_Magnifier_3"))//assume format/grammar <Pointing_Magnifier_3/>
          throw new XmlException("XML format error: Expected the <Pointing_Magnifier_3> element.");

        // Each step expects the next option as an empty element, in the exact order WriteToXML
        // uses. A separate end tag, a comment, or a reordered or missing element fails the name
        // check, and the whole read returns null.
        reader.Read();
        if (reader.Name != "CursorOnStart")
          throw new XmlException("XML format error: Expected the <CursorOnStart /> element.");
        result.CursorOnStart = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

        reader.Read();
        if (reader.Name != "SettingsOnStart")
          throw new XmlException("XML format error: Expected the <SettingsOnStart /> element.");
        result.SettingsOnStart = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

        reader.Read();
        if (reader.Name != "Radius")
          throw new XmlException("XML format error: Expected the <Radius /> element.");
        // A radius of 0 or less in the file does not fail the read; it is ignored here and the
        // constructor's 75 remains.
        result.Radius = XmlConvert.ToInt32(reader.GetAttribute("int"));

        reader.Read();
        if (reader.Name != "Magnification")
          throw new XmlException("XML format error: Expected the <Magnification /> element.");
        result.Magnification = XmlConvert.ToDouble(reader.GetAttribute("double"));

        reader.Read();
        if (reader.Name != "DragBorderPct")
          throw new XmlException("XML format error: Expected the <DragBorderPct /> element.");
        result.DragBorderPct = XmlConvert.ToDouble(reader.GetAttribute("double"));

        reader.Read();
        if (reader.Name != "ClickThruTime")
          throw new XmlException("XML format error: Expected the <ClickThruTime /> element.");
        result.ClickThruTime = XmlConvert.ToInt32(reader.GetAttribute("int"));

        reader.Read();
        if (reader.Name != "Transparency")
          throw new XmlException("XML format error: Expected the <Transparency /> element.");
        result.Transparency = XmlConvert.ToDouble(reader.GetAttribute("double"));

        reader.Read();
        if (reader.Name != "Color")
          throw new XmlException("XML format error: Expected the <Color /> element.");
        int color_r = XmlConvert.ToInt32(reader.GetAttribute("red"));
        int color_g = XmlConvert.ToInt32(reader.GetAttribute("green"));
        int color_b = XmlConvert.ToInt32(reader.GetAttribute("blue"));
        // FromArgb throws for a component outside 0 to 255, and the general catch turns that into
        // null.
        result.Color = System.Drawing.Color.FromArgb(color_r, color_g, color_b);

        reader.Read();
        if (reader.Name != "Crosshairs")
          throw new XmlException("XML format error: Expected the <Crosshairs /> element.");
        result.Crosshairs = (CrosshairsStyle)XmlConvert.ToInt32(reader.GetAttribute("int"));

        reader.Read();
        if (reader.Name != "BringToTopOnMagnify")
          throw new XmlException("XML format error: Expected the <BringToTopOnMagnify /> element.");
        result.BringToTopOnMagnify = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

        reader.Read();
        if (reader.Name != "MagnifiedGain")
          throw new XmlException("XML format error: Expected the <MagnifiedGain /> element.");
        // Clamped by the setter, so 50 in the file loads as 20 and 0 loads as -1.
        result.MagnifiedGain = XmlConvert.ToInt32(reader.GetAttribute("int"));

        reader.Read();
        if (reader.Name != "EscToLeave")
          throw new XmlException("XML format error: Expected the <EscToLeave /> element.");
        result.EscToLeave = XmlConvert.ToBoolean(reader.GetAttribute("bool"));

        reader.Read();
        if (reader.Name != "ArrowNudge")
          throw new XmlException("XML format error: Expected the <ArrowNudge /> element.");
        result.ArrowNudge = XmlConvert.ToInt32(reader.GetAttribute("int"));

        reader.Read();
        if (reader.Name != "CursorKeys")
          throw new XmlException("XML format error: Expected the <CursorKeys /> element.");
        result.CursorKeys = AlreNor.Controls.KeyShortcut.FromString(reader.GetAttribute("string"));

        reader.Read();
        if (reader.Name != "MagnifyKeys")
          throw new XmlException("XML format error: Expected the <MagnifyKeys /> element.");
        result.MagnifyKeys = AlreNor.Controls.KeyShortcut.FromString(reader.GetAttribute("string"));

        reader.Read();
        if (reader.Name != "SuppressKeys")
          throw new XmlException("XML format error: Expected the <SuppressKeys /> element.");
        result.SuppressKeys = AlreNor.Controls.KeyShortcut.FromString(reader.GetAttribute("string"));

        reader.Read();
        if (reader.Name != "SettingsKeys")
          throw new XmlException("XML format error: Expected the <SettingsKeys /> element.");
        result.SettingsKeys = AlreNor.Controls.KeyShortcut.FromString(reader.GetAttribute("string"));

        reader.Read();
        // Both checks are needed, since the name alone would also match a second start tag of the
        // root. Nothing after the closing tag is read.
        if (reader.Name != "Pointing_Magnifier_3" || reader.NodeType != XmlNodeType.EndElement)
          throw new XmlException("XML format error: Expected the </Pointing_Magnifier_3> element.");

      }
      catch (XmlException e) {
        Console.WriteLine(e);
        result = null;
      }
      catch (IOException e) {
        Console.WriteLine(e);
        result = null;
      }
      catch (Exception e) {
        Console.WriteLine(e);
        result = null;
      }
      finally {
        if (reader != null)
          reader.Close();
      }

      return result;
    }//ReadFromXML


    #endregion


  }//MainModel

}//PointingMagnifier
