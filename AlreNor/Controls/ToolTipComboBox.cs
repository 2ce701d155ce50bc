using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AlreNor.Windows;

namespace AlreNor.Controls
{
  /// <summary>
  /// Displays its items with ToolTips shown right next to the drop down list,
  /// each ToolTip a string from TipStrings corresponding to the items collection
  /// of items being displayed.
  /// </summary>
  [ToolboxBitmap(typeof(ComboBox))]
  public class ToolTipComboBox : ComboBox
  {
    #region Constants
    /// <summary>
    /// Any duration that is not positive is stored as this value, and ShowTip then uses the Show
    /// overload without a duration.
    /// </summary>
    private const int DefaultDuration = -1; // default is infinite
    private const int WM_CTLCOLORLISTBOX = 0x0134;
    private const int CB_GETCURSEL = 0x0147;
    private const uint LB_GETCURSEL = 0x0188;
    private const uint LB_GETITEMRECT = 0x0198;
    #endregion Constants

    #region Fields
    private string[] _tipStrings = null;
    private int _duration = DefaultDuration;
    private Point _offset = Point.Empty;
    private int _lastHiIdx = -1;
    /// <summary>
    /// Handle of the drop-down list window, captured when the combo box handle is created; LB_
    /// messages are sent to it.
    /// </summary>
    private IntPtr _cboListHwnd = IntPtr.Zero;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ToolTip ttValue;
    #endregion Fields

    #region Events
    [Category("Behavior")]
    [Description("Occurs when an item in the list of the ToolTipComboBox is highlighted.")]
    public event EventHandler<ItemHighlightedEventArgs> ItemHighlighted;
    #endregion Events

    #region Imports
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SendMessage")]
    public static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, ref Win32.RECT lParam);
    #endregion Imports

    #region Lifecycle
    public ToolTipComboBox() : this(null)
    {
    }

    public ToolTipComboBox(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();

      ShowToolTip = true;
      TipDuration = DefaultDuration;
      TipAnimation = true;
      TipFading = true;
      TipShowAlways = false;
      TipBackColor = SystemColors.Info;
      TipForeColor = SystemColors.InfoText;
      TipIsBalloon = false;
    }

    private void ttValue_Draw(object sender, DrawToolTipEventArgs e)
    {
      e.DrawBackground();
      e.DrawText();
      e.DrawBorder();
    }
    #endregion Lifecycle

    #region Overrides
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);

      // cbSize has to hold the structure size before GetComboBoxInfo is called, so it is set from
      // the marshalled size.
      var cbi = Win32.COMBOBOXINFO.Empty;
      
      cbi.cbSize = (uint)Marshal.SizeOf(cbi);
      Win32.GetComboBoxInfo(Handle, ref cbi);

      _cboListHwnd = cbi.hwndList;
    }

    protected override void WndProc(ref Message m)
    {
      var idx = -1;

      // The base handler runs first so that, for CB_GETCURSEL, m.Result already holds the
      // selection index read below.
      base.WndProc(ref m);

      switch (m.Msg)
      {
        // The list asks for its colours whenever it repaints, so this message is used as a sign
        // that the highlight may have moved.
        case WM_CTLCOLORLISTBOX:
          idx = Win32.SendMessage
            (_cboListHwnd, LB_GETCURSEL, 0, 0); // does not change highlight index
          break;

        case CB_GETCURSEL:
          idx = m.Result.ToInt32(); // m.Result is a struct, so need ToInt32
          break;
      }

      // -1 means either no item is highlighted or the message was not one of the two above.
      if (idx != -1) // highlight changed
      {
        // Repeated messages for the same item are ignored, so the tip and the event fire once per
        // highlight change.
        if (_lastHiIdx != idx)
        {
          _lastHiIdx = idx;
          // Item text is the fallback tip; ShowTip replaces it with the TipStrings entry when one
          // exists for this index.
          var tts = GetItemText(Items[idx]);
          if(ShowToolTip)
          {
            ShowTip(idx, tts); // if invalid tip given, it's still shown
          }
          OnItemHighlighted(new ItemHighlightedEventArgs(idx, tts));
        }
      }
    }

    protected virtual void OnItemHighlighted(ItemHighlightedEventArgs e)
    {
      ItemHighlighted?.Invoke(this, e);
    }

    protected override void OnDropDownClosed(EventArgs e)
    {
      base.OnDropDownClosed(e);
      
      // Hides the tip when the list closes, as an infinite-duration tip would otherwise stay on
      // screen.
      if (ttValue.Active)
        ttValue.Hide(this);

      // The next opening shows the tip of its highlighted item again, even the same one.
      _lastHiIdx = -1;
    }
    #endregion Overrides

    #region Properties
    /// <summary>
    /// Determines whether the ToolTip that shows this ComboBox's
    /// hovered-over value should be shown.
    /// </summary>
    [Category("ToolTip")]
    [Description("Determines whether the ToolTip that shows this ComboBox's hovered-over value should be shown.")]
    [DefaultValue(true)]
    [RefreshProperties(RefreshProperties.None)]
    public bool ShowToolTip { get; set; }

    /// <summary>
    /// Determines whether the ToolTip will be shown as
    /// a balloon or not.
    /// </summary>
    [Category("ToolTip")]
    [Description("Determines whether the ToolTip will be shown as a balloon or not.")]
    [DefaultValue(false)]
    [RefreshProperties(RefreshProperties.None)]
    public bool TipIsBalloon
    {
      get { return ttValue.IsBalloon; }
      set { ttValue.IsBalloon = value; }
    }

    /// <summary>
    /// A collection of ToolTip strings that parallel the Items collection.
    /// </summary>
    [Category("ToolTip")]
    [Description("A collection of ToolTip strings that parallel the Items collection.")]
    [Editor("System.Windows.Forms.Design.StringArrayEditor", typeof(System.Drawing.Design.UITypeEditor))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [RefreshProperties(RefreshProperties.None)]
    public string[] TipStrings
    {
      get { return _tipStrings; }
      set
      {
        // The old array is cleared and dropped before the new value is taken.
        if (_tipStrings != null && _tipStrings.Length > 0)
        {
          Array.Clear(_tipStrings, 0, _tipStrings.Length);
          _tipStrings = null;
        }

        // A copy is stored, so later changes to the caller's array do not reach the tips; null or
        // empty leaves TipStrings null.
        if (value != null && value.Length > 0)
        {
          _tipStrings = new string[value.Length];
          Array.Copy(value, 0, _tipStrings, 0, _tipStrings.Length);
        }
      }
    }

    /// <summary>
    /// Displays the tip at a positive or negative horizonal
    /// or vertical offset.
    /// </summary>
    [Category("ToolTip")]
    [Description("Displays the tip at a positive or negative horizontal or vertical offset.")]
    [DefaultValue(typeof(Point), "Point.Empty")]
    [RefreshProperties(RefreshProperties.None)]
    public Point TipOffset
    {
      get { return _offset; }
      set { _offset = value; }
    }

    /// <summary>
    /// Determines the duration in msec for which the ToolTip will be displayed.
    /// Use <code>DefaultDuration</code> for infinite duration.
    /// </summary>
    [Category("ToolTip")]
    [Description("Determines the duration in milliseconds for the duration of the ToolTip. Use -1 for infinite duration.")]
    [DefaultValue(DefaultDuration)]
    [RefreshProperties(RefreshProperties.None)]
    public int TipDuration
    {
      get { return _duration; }
      // Zero and negative values become -1, the infinite setting; for example 0 is stored as -1
      // and 500 as 500.
      set { _duration = value > 0 ? value : DefaultDuration; }
    }

    [Category("ToolTip")]
    [Description("Determines whether the ToolTip uses animation when shown.")]
    [DefaultValue(true)]
    [RefreshProperties(RefreshProperties.None)]
    public bool TipAnimation
    {
      get { return ttValue.UseAnimation; }
      set { ttValue.UseAnimation = value; }
    }

    [Category("ToolTip")]
    [Description("Determines whether the ToolTip uses fading when shown.")]
    [DefaultValue(true)]
    [RefreshProperties(RefreshProperties.None)]
    public bool TipFading
    {
      get { return ttValue.UseFading; }
      set { ttValue.UseFading = value; }
    }

    [Category("ToolTip")]
    [Description("Determines whether the ToolTip will be shown always, even if the parent window is not active.")]
    [DefaultValue(false)]
    [RefreshProperties(RefreshProperties.None)]
    public bool TipShowAlways
    {
      get { return ttValue.ShowAlways; }
      set { ttValue.ShowAlways = value; }
    }

    [Category("ToolTip")]
    [Description("Determines the background color of this ToolTip.")]
    [DefaultValue(typeof(Color), "Info")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Color TipBackColor
    {
      get { return ttValue.BackColor; }
      set { ttValue.BackColor = value; }
    }

    [Category("ToolTip")]
    [Description("Determines the foreground text color of this ToolTip.")]
    [DefaultValue(typeof(Color), "InfoText")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Color TipForeColor
    {
      get { return ttValue.ForeColor; }
      set { ttValue.ForeColor = value; }
    }
    #endregion Properties

    #region Private Methods
    private void ShowTip(int idx, string tts)
    {
      var itemRect = new Win32.RECT();
      // A nonzero result means the item rectangle was read; otherwise no tip is shown for this
      // index.
      if (Win32.SendMessage(_cboListHwnd, LB_GETITEMRECT, (uint)idx, ref itemRect) != 0)
      {
        // The tip sits 2 pixels right of the item. For an item from top 20 to bottom 36 (height
        // 16), y is 36 + 8 - 1 = 43 for a plain tip and 36 + 16 = 52 for a balloon, before the
        // offset is added.
        var x = itemRect.right + 2 + _offset.X;
        var itemHeight = itemRect.bottom - itemRect.top;
        var y = (ttValue.IsBalloon ? itemRect.bottom + itemHeight : itemRect.bottom + itemHeight / 2 - 1) + _offset.Y;
      
        // Indexes beyond the end of TipStrings, and null entries, keep the item text, so
        // TipStrings may be shorter than Items.
        if(_tipStrings != null && idx < _tipStrings.Length)
          tts = _tipStrings[idx] ?? tts;

        if (_duration != DefaultDuration)
          ttValue.Show(tts, this, x, y, _duration);
        else
          ttValue.Show(tts, this, x, y);
      }
    }
    #endregion Private Methods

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
      ttValue = new System.Windows.Forms.ToolTip(components);
      SuspendLayout();
      // 
      // ttValue
      // 
      ttValue.AutomaticDelay = 0;
      ttValue.OwnerDraw = true;
      ttValue.Draw += ttValue_Draw;
      ResumeLayout(false);
    }
    #endregion Designer
  }
}
