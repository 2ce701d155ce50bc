using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Controls
{
  /// <summary>
  /// This class seeks to be backward compatible with ToolTip while not displaying
  /// more than once in a row. It has many overloaded implmentations of ToolTip's
  /// Show(...) methods.
  /// </summary>
  public class ShowOnceToolTip : ToolTip
  {
    /// <summary>
    /// Cleared by every Show and SetToolTip call and set by the first Popup that goes through, so
    /// each request pops up at most once until the next call.
    /// </summary>
    private bool _shown;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    
    public ShowOnceToolTip() : this(null)
    {
    }

    public ShowOnceToolTip(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();

      _shown = false;

      // Subscribing here makes every Popup pass through the once-only check, including popups
      // raised by the base class on hover.
      Popup += ToolTip_Popup;
    }

    private void ToolTip_Popup(object sender, PopupEventArgs e)
    {
      // Cancels every popup after the first one since the last Show or SetToolTip; the first popup
      // that is not cancelled latches the flag.
      e.Cancel = _shown; // e.Cancel denotes that ToolTip has been shown; don't show ever again
      if(!e.Cancel)
      {
        _shown = true;
      }
    }

    #region Overloaded Implementations

    public new void SetToolTip(Control control, string caption)
    {
      _shown = false;
      base.SetToolTip(control, caption);
    }

    public new void Show(string text, IWin32Window window)
    {
      _shown = false;
      base.Show(text, window);
    }

    public new void Show(string text, IWin32Window window, int duration)
    {
      _shown = false;
      base.Show(text, window, duration);
    }

    public new void Show(string text, IWin32Window window, Point point)
    {
      // The cast and the handler wiring below assume the window is a Control; any other
      // IWin32Window gives a null here and the next line throws.
      var c = window as Control;
      // Removing before adding keeps exactly one MouseLeave handler, however many times Show is
      // called for the same control.
      c.MouseLeave -= Control_MouseLeave;
      c.MouseLeave += Control_MouseLeave;

      // user likely switched to this ToolTip from another, so show once
      if(IsBalloon)
      { 
        // Runs while the flag may still be set, so the popup can be cancelled; the second call
        // below, after the flag is reset, is the one that displays.
        base.Show(text, window, point); // "dry run" to clear old balloon tip
      }

      // The flag must be reset after the first call and before the second, or the second popup
      // would be cancelled too.
      _shown = false;
      base.Show(text, window, point);
    }

    public new void Show(string text, IWin32Window window, int x, int y)
    {
      var c = window as Control;
      c.MouseLeave -= Control_MouseLeave;
      c.MouseLeave += Control_MouseLeave;

      if (IsBalloon)
      {
        base.Show(text, window, x, y); // "dry run" to clear old balloon tip
      }

      _shown = false;
      base.Show(text, window, x, y);
    }

    public new void Show(string text, IWin32Window window, Point point, int duration)
    {
      var c = window as Control;
      c.MouseLeave -= Control_MouseLeave;
      c.MouseLeave += Control_MouseLeave;

      if (IsBalloon)
      {
        base.Show(text, window, point, duration); // "dry run" to clear old balloon tip
      }

      _shown = false;
      base.Show(text, window, point, duration);
    }

    public new void Show(string text, IWin32Window window, int x, int y, int duration)
    {
      var c = window as Control;
      c.MouseLeave -= Control_MouseLeave;
      c.MouseLeave += Control_MouseLeave;

      if (IsBalloon)
      {
        base.Show(text, window, x, y, duration); // "dry run" to clear old balloon tip
      }

      _shown = false;
      base.Show(text, window, x, y, duration);
    }

    #endregion Overloaded Implementations

    /// <summary>
    /// Unhooks itself, so the handler fires once per Show, then hides the tip on that control as
    /// soon as the pointer leaves it.
    /// </summary>
    private void Control_MouseLeave(object sender, EventArgs e)
    {
      var c = sender as Control;
      c.MouseLeave -= Control_MouseLeave;

      // hide immediately
      Hide(c);
    }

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
    }
  }
}
