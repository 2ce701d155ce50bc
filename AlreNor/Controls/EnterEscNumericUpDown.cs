using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Controls
{
  /// <summary>
  /// An up-down control where Enter takes the typed value and Escape gives back the value the
  /// control had before typing began.
  /// </summary>
  [ToolboxBitmap(typeof(NumericUpDown))]
  public class EnterEscNumericUpDown : AbsNumericUpDown
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public EnterEscNumericUpDown() : this( null )
    {
    }

    /// <summary>
    /// Container constructor.
    /// </summary>
    /// <param name="container">A collection of components.</param>
    public EnterEscNumericUpDown( IContainer container ) : base( container )
    {
    }

    /// <summary>
    /// Takes the typed text on Enter and throws it away on Escape.
    /// </summary>
    /// <param name="e">A System.Windows.Forms.KeyEventArgs that contains the event data.</param>
    protected override void OnKeyDown( KeyEventArgs e )
    {
      if ( e.KeyCode == Keys.Enter )
      {
        // Parses the text into Value, clamped to Minimum and Maximum, which raises ValueChanged
        // if it moved.
        ValidateEditText();
        e.Handled = true;
        e.SuppressKeyPress = true;
      }
      else if ( e.KeyCode == Keys.Escape )
      {
        // Value changes only when text is taken, so it still holds the value from before typing.
        // The edit is dropped first, or UpdateEditText would parse the typed text into Value.
        UserEdit = false;
        UpdateEditText();
        e.Handled = true;
        e.SuppressKeyPress = true;
      }

      base.OnKeyDown( e );
    }
  }
}
