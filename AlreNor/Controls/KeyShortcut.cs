using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlreNor.Windows;

namespace AlreNor.Controls
{
  /// <summary>
  /// Lets the user pick a keyboard shortcut: any of the Control, Shift and Alt modifiers and one
  /// base key from a list.
  /// </summary>
  [ToolboxBitmap(typeof(ComboBox))]
  public class KeyShortcut : UserControl
  {
    #region Constants
    /// <summary>
    /// The base keys offered; Tab is added only when IncludeTab is set.
    /// </summary>
    private static readonly Keys[] BaseKeys =
    {
      Keys.F1, Keys.F2, Keys.F3, Keys.F4, Keys.F5, Keys.F6, Keys.F7, Keys.F8, Keys.F9, Keys.F10, Keys.F11, Keys.F12,
      Keys.ControlKey, Keys.ShiftKey, Keys.Menu, Keys.Space, Keys.Insert, Keys.Delete, Keys.Home, Keys.End,
      Keys.PageUp, Keys.PageDown, Keys.Pause, Keys.Scroll
    };
    #endregion Constants

    #region Fields
    private bool _includeTab;
    /// <summary>
    /// Set while the pick is changed by code, so that ShortcutChanged reports only the user's
    /// changes.
    /// </summary>
    private bool _settingShortcut;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.CheckBox chkControl;
    private System.Windows.Forms.CheckBox chkShift;
    private System.Windows.Forms.CheckBox chkAlt;
    private System.Windows.Forms.ComboBox cboKey;
    #endregion Fields

    #region Events
    /// <summary>
    /// Occurs when the user changes the shortcut; the event data is the new shortcut.
    /// </summary>
    [Category("Action")]
    [Description("Occurs when the user changes the shortcut.")]
    public event EventHandler<Keys> ShortcutChanged;
    #endregion Events

    #region Lifecycle
    public KeyShortcut() : this(null)
    {
    }

    public KeyShortcut(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();
      FillBaseKeys();
    }
    #endregion Lifecycle

    #region Properties
    /// <summary>
    /// Gets or sets the shortcut: the modifiers together with the base key.
    /// </summary>
    [Category("Behavior")]
    [Description("The keyboard shortcut, modifiers together with the base key.")]
    [DefaultValue(Keys.None)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Keys Shortcut
    {
      get
      {
        Keys keys = cboKey.SelectedItem != null ? (Keys)cboKey.SelectedItem : Keys.None;
        if (chkControl.Checked) keys |= Keys.Control;
        if (chkShift.Checked) keys |= Keys.Shift;
        if (chkAlt.Checked) keys |= Keys.Alt;
        return keys;
      }
      set
      {
        _settingShortcut = true;
        chkControl.Checked = (value & Keys.Control) != 0;
        chkShift.Checked = (value & Keys.Shift) != 0;
        chkAlt.Checked = (value & Keys.Alt) != 0;
        Keys key = value & Keys.KeyCode;
        // A base key missing from the list is added, so that any shortcut comes back unchanged.
        if (key != Keys.None && !cboKey.Items.Contains(key))
        {
          cboKey.Items.Add(key);
        }
        cboKey.SelectedIndex = key != Keys.None ? cboKey.Items.IndexOf(key) : -1;
        _settingShortcut = false;
      }
    }

    /// <summary>
    /// Gets whether a base key is chosen.
    /// </summary>
    [Browsable(false)]
    public bool HasBaseKey
    {
      get { return cboKey.SelectedItem != null; }
    }

    /// <summary>
    /// Gets the keys that must be down together for the shortcut, in the form that
    /// KeyboardEx.AreOnlyKeysDown takes.
    /// </summary>
    [Browsable(false)]
    public Win32.VK[] ShortcutVirtualKeys
    {
      get
      {
        Keys keys = Shortcut;
        List<Win32.VK> vks = new List<Win32.VK>();
        if ((keys & Keys.Control) != 0) vks.Add(Win32.VK.ControlKey);
        if ((keys & Keys.Shift) != 0) vks.Add(Win32.VK.ShiftKey);
        if ((keys & Keys.Alt) != 0) vks.Add(Win32.VK.Menu);
        if ((keys & Keys.KeyCode) != Keys.None) vks.Add((Win32.VK)(keys & Keys.KeyCode));
        return vks.ToArray();
      }
    }

    /// <summary>
    /// Gets or sets whether Tab is offered as a base key.
    /// </summary>
    [Category("Behavior")]
    [Description("Determines whether Tab is offered as a base key.")]
    [DefaultValue(false)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public bool IncludeTab
    {
      get { return _includeTab; }
      set
      {
        _includeTab = value;
        Keys keys = Shortcut;
        // Refilling clears the pick for a moment; that is no change of the user's.
        _settingShortcut = true;
        FillBaseKeys();
        Shortcut = keys;
      }
    }

    /// <summary>
    /// Gets or sets the style of the base key list.
    /// </summary>
    [Category("Appearance")]
    [Description("The style of the base key list.")]
    [DefaultValue(ComboBoxStyle.DropDownList)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public ComboBoxStyle DropDownStyle
    {
      get { return cboKey.DropDownStyle; }
      set { cboKey.DropDownStyle = value; }
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Returns the shortcut as text, such as "Control+F11".
    /// </summary>
    public override string ToString()
    {
      return ToString(Shortcut);
    }

    /// <summary>
    /// Returns a shortcut as the text that settings files hold: the modifiers Control, Shift and
    /// Alt, then the key, joined by "+", as in "Shift+F11" or "ControlKey"; Keys.None is "None".
    /// </summary>
    public static string ToString(Keys keys)
    {
      if (keys == Keys.None)
      {
        return Keys.None.ToString();
      }
      List<string> parts = new List<string>();
      if ((keys & Keys.Control) != 0) parts.Add(Keys.Control.ToString());
      if ((keys & Keys.Shift) != 0) parts.Add(Keys.Shift.ToString());
      if ((keys & Keys.Alt) != 0) parts.Add(Keys.Alt.ToString());
      if ((keys & Keys.KeyCode) != Keys.None) parts.Add((keys & Keys.KeyCode).ToString());
      return string.Join("+", parts);
    }

    /// <summary>
    /// Returns the shortcut written by ToString(Keys).
    /// </summary>
    public static Keys FromString(string s)
    {
      Keys keys = Keys.None;
      foreach (string part in s.Split('+'))
      {
        keys |= (Keys)Enum.Parse(typeof(Keys), part.Trim());
      }
      return keys;
    }

    private void FillBaseKeys()
    {
      cboKey.Items.Clear();
      foreach (Keys key in BaseKeys)
      {
        cboKey.Items.Add(key);
      }
      if (_includeTab)
      {
        cboKey.Items.Add(Keys.Tab);
      }
    }

    private void Pick_Changed(object sender, EventArgs e)
    {
      if (!_settingShortcut)
      {
        ShortcutChanged?.Invoke(this, Shortcut);
      }
    }
    #endregion Methods

    #region Designer
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      chkControl = new System.Windows.Forms.CheckBox();
      chkShift = new System.Windows.Forms.CheckBox();
      chkAlt = new System.Windows.Forms.CheckBox();
      cboKey = new System.Windows.Forms.ComboBox();
      SuspendLayout();
      // 
      // chkControl
      // 
      chkControl.AccessibleName = "Control Modifier";
      chkControl.AutoSize = true;
      chkControl.Location = new System.Drawing.Point(3, 3);
      chkControl.Name = "chkControl";
      chkControl.TabIndex = 0;
      chkControl.Text = "Ctrl";
      chkControl.CheckedChanged += Pick_Changed;
      // 
      // chkShift
      // 
      chkShift.AccessibleName = "Shift Modifier";
      chkShift.AutoSize = true;
      chkShift.Location = new System.Drawing.Point(100, 3);
      chkShift.Name = "chkShift";
      chkShift.TabIndex = 1;
      chkShift.Text = "Shift";
      chkShift.CheckedChanged += Pick_Changed;
      // 
      // chkAlt
      // 
      chkAlt.AccessibleName = "Alt Modifier";
      chkAlt.AutoSize = true;
      chkAlt.Location = new System.Drawing.Point(200, 3);
      chkAlt.Name = "chkAlt";
      chkAlt.TabIndex = 2;
      chkAlt.Text = "Alt";
      chkAlt.CheckedChanged += Pick_Changed;
      // 
      // cboKey
      // 
      cboKey.AccessibleName = "Base Key";
      cboKey.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      cboKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      cboKey.Location = new System.Drawing.Point(3, 36);
      cboKey.Name = "cboKey";
      cboKey.Size = new System.Drawing.Size(334, 28);
      cboKey.TabIndex = 3;
      cboKey.SelectedIndexChanged += Pick_Changed;
      // 
      // KeyShortcut
      // 
      Controls.Add(chkControl);
      Controls.Add(chkShift);
      Controls.Add(chkAlt);
      Controls.Add(cboKey);
      Name = "KeyShortcut";
      Size = new System.Drawing.Size(340, 70);
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion Designer
  }
}
