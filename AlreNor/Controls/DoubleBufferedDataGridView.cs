using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Controls
{
  /// <summary>
  /// A DataGridView that paints with double buffering.
  /// </summary>
  [ToolboxBitmap(typeof(DataGridView))]
  public class DoubleBufferedDataGridView : DataGridView
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    
    public DoubleBufferedDataGridView() : this(null)
    {
    }

    public DoubleBufferedDataGridView(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();

      // UserPaint together with AllPaintingInWmPaint and OptimizedDoubleBuffer makes the grid draw
      // into an off-screen buffer in WM_PAINT only, with no separate background erase, so the
      // whole frame is copied to the screen at once.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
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

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
  }
}
