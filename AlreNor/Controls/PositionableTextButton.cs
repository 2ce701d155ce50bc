using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace AlreNor.Controls
{
  /// <summary>
  /// A button that draws its text at a given position, so that glyphs can be placed exactly.
  /// </summary>
  [ToolboxBitmap(typeof(Button))]
  public class PositionableTextButton : Button
  {
    private Point _textPosition = Point.Empty;
    private bool _pressed;

    public PositionableTextButton() : this(null)
    {
    }

    public PositionableTextButton(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }
    }

    /// <summary>
    /// Gets or sets where the text is drawn, as the top-left corner of the text in client
    /// coordinates.
    /// </summary>
    [Category("Appearance")]
    [Description("Where the text is drawn, as the top-left corner of the text in client coordinates.")]
    [DefaultValue(typeof(Point), "0, 0")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public Point TextPosition
    {
      get { return _textPosition; }
      set
      {
        _textPosition = value;
        Invalidate();
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      _pressed = e.Button == MouseButtons.Left;
      base.OnMouseDown(e);
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      _pressed = false;
      base.OnMouseUp(e);
      Invalidate();
    }

    /// <summary>
    /// Draws the button face, then the text at TextPosition instead of where the base would put it.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      PushButtonState state = !Enabled ? PushButtonState.Disabled
        : _pressed ? PushButtonState.Pressed
        : Focused ? PushButtonState.Default : PushButtonState.Normal;
      ButtonRenderer.DrawButton(e.Graphics, ClientRectangle, state);
      TextRenderer.DrawText(e.Graphics, Text, Font, _textPosition, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.NoPadding);
    }
  }
}
