using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Controls
{
  /// <summary>
  /// A TrackBar that shows its value in a ToolTip above the thumb while the thumb is moved.
  /// </summary>
  [ToolboxBitmap(typeof(TrackBar))]
  public class ToolTipTrackBar : TrackBar
  {
    #region Constants
    /// <summary>
    /// How long, in milliseconds, the tip stays after the last move; a mouse release hides it
    /// at once.
    /// </summary>
    private const int TipDuration = 1000;
    /// <summary>
    /// The horizontal space, in pixels, between each end of the control and the thumb's
    /// centre at the Minimum and Maximum.
    /// </summary>
    private const int ThumbMargin = 13;
    #endregion Constants

    #region Fields
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.ToolTip ttValue;
    #endregion Fields

    #region Lifecycle
    public ToolTipTrackBar() : this(null)
    {
    }

    public ToolTipTrackBar(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();

      TipBackColor = SystemColors.Info;
      TipForeColor = SystemColors.InfoText;
    }

    private void ttValue_Draw(object sender, DrawToolTipEventArgs e)
    {
      e.DrawBackground();
      e.DrawText();
      e.DrawBorder();
    }
    #endregion Lifecycle

    #region Overrides
    protected override void OnScroll(EventArgs e)
    {
      base.OnScroll(e);

      // The thumb's centre moves evenly from one margin to the other across the range.
      int range = Math.Max(1, Maximum - Minimum);
      int x = ThumbMargin + (Value - Minimum) * (Width - 2 * ThumbMargin) / range;
      int y = -(Font.Height + 8);
      ttValue.Show(Value.ToString(), this, x, y, TipDuration);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      ttValue.Hide(this);
    }
    #endregion Overrides

    #region Properties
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
      // 
      // ttValue
      // 
      ttValue.AutomaticDelay = 0;
      ttValue.OwnerDraw = true;
      ttValue.Draw += ttValue_Draw;
    }
    #endregion Designer
  }
}
