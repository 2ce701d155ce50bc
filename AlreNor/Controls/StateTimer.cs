using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreNor.Controls
{
  /// <summary>
  /// A timer control that can pass along a state object.
  /// </summary>
  [ToolboxBitmap(typeof(Timer))]
  public class StateTimer : Timer
  {
    //------------------------------------------------------------------------
    //
    //  Fields
    //
    //------------------------------------------------------------------------

    #region Fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Set by Start(object) and handed to every Tick handler until the next Start(object); plain
    /// Start keeps the last value, which is null if Start(object) was never called.
    /// </summary>
    private object _state = null;
    
    #endregion

    //------------------------------------------------------------------------
    //
    //  Events
    //
    //------------------------------------------------------------------------

    #region Events
      
    /// <summary>
    /// Occurs when the tick interval has elapsed. Supplies a state
    /// object.
    /// </summary>
    [Category("Behavior")]
    [Description("Occurs whenever the specified interval time elapses.")]
    [DefaultValue("")]
    [RefreshProperties(RefreshProperties.None)]
    public new event EventHandler<object> Tick;

    #endregion

    //------------------------------------------------------------------------
    //
    //  Constructors
    //
    //------------------------------------------------------------------------

    #region Constructors

    public StateTimer() : this(null)
    {
    }

    public StateTimer(IContainer container)
    {
      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      if (container != null)
      {
        container.Add(this);
      }

      InitializeComponent();
    }

    #endregion

    //------------------------------------------------------------------------
    //
    //  Methods
    //
    //------------------------------------------------------------------------

    #region Methods

    public void Start(object state)
    {
      _state = state;
      base.Start();
    }

    /// <summary>
    /// The base is not called, so handlers attached through the base Tick event never run; only
    /// handlers on this class's Tick receive the state.
    /// </summary>
    protected override void OnTick(EventArgs e)
    {
      // With no handlers attached, a tick does nothing.
      if (Tick != null)
        Tick(this, _state);
    }
 
    #endregion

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
  }
}
