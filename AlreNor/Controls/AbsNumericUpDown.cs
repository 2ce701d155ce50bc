using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace AlreNor.Controls
{
  /// <summary>
  /// Provides a base class for NumericUpDown control derivations.
  /// </summary>
  public abstract class AbsNumericUpDown : NumericUpDown
  {
    #region Events
    /// <summary>
    /// Occurs when the up or down button is clicked on this control.
    /// </summary>
    [Browsable(true)]
    [Category("Action"),
      Description( "Occurs when the up or down button is clicked on this control." )]
    public event EventHandler<UpDownClickEventArgs> UpDownButtonClick;
    
    /// <summary>
    /// Occurs when the mouse enters the visible part of the control.
    /// </summary>
    [Browsable(true)]
    [Category("Mouse"),
      Description( "Occurs when the mouse enters the visible part of the control." )]
    public event EventHandler MouseEnter;
    
    /// <summary>
    /// Occurs when the mouse remains stationary inside of the control for an amount of time.
    /// </summary>
    [Browsable(true)]
    [Category("Mouse"),
      Description( "Occurs when the mouse remains stationary inside of the control for an amount of time." )]
    public new event EventHandler MouseHover;
    
    /// <summary>
    /// Occurs when the mouse leaves the visible part of the control.
    /// </summary>
    [Browsable(true)]
    [Category("Mouse"),
      Description( "Occurs when the mouse leaves the visible part of the control." )]
    public event EventHandler MouseLeave;
    
    /// <summary>
    /// Occurs when the mouse pointer is moved over the component.
    /// </summary>
    [Browsable(true)]
    [Category("Mouse"),
      Description( "Occurs when the mouse pointer is moved over the component." )]
    public new event EventHandler MouseMove;
    #endregion

    #region Fields
    private System.Windows.Forms.Timer tmrHover;
    private System.ComponentModel.IContainer components;
    #endregion

    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    protected AbsNumericUpDown() : this( null )
    {
    }

    /// <summary>
    /// Container constructor.
    /// </summary>
    /// <param name="container">A collection of components.</param>
    protected AbsNumericUpDown( IContainer container )
    {
      // container is null when the default constructor is used; the control then joins no
      // container.
      if ( container != null )
      {
        container.Add( this );
      }
      
      // This must run before the timer setup below, because it creates tmrHover and its container.
      InitializeComponent();
      
      //
      // Hover timer.
      //
      tmrHover.Enabled  = false;
      // Defaults to the system-wide hover delay, which MouseHoverTime can replace.
      tmrHover.Interval = SystemInformation.MouseHoverTime;
      
      //
      // Add mouse listeners to text box portion so we can then raise events as parent.
      //
      TextBox txt       = (TextBox) Controls[1];
      // The mouse events come from the text box child, so these handlers raise them again with
      // this control as sender.
      txt.MouseEnter   += new EventHandler( TextBox_MouseEnter );
      txt.MouseLeave   += new EventHandler( TextBox_MouseLeave );
      txt.MouseMove    += new MouseEventHandler( TextBox_MouseMove );
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the text visible in the textbox portion of the control.
    /// </summary>
    [Browsable(true)]
    [Category("Appearance"), Description("The text visible in the textbox portion of the control."),
    RefreshProperties(RefreshProperties.Repaint)]
    public override string Text
    {
      get { return Controls[1].Text; }
    }
    #endregion
    
    #region Event Handlers
    /// <summary>
    /// Called when the Value property changes.
    /// </summary>
    /// <param name="e">A System.EventArgs that contains the event data.</param>
    protected override void OnValueChanged( EventArgs e )
    {
      //
      // Keep textbox portion updated.
      //
      Controls[1].Text = Value.ToString();
      ( (TextBox) Controls[1] ).Select( Controls[1].Text.Length, 0 );
      
      // The text box is updated before the base raises ValueChanged, so handlers already see the
      // new text.
      base.OnValueChanged( e );
    }
    
    /// <summary>
    /// Increments the System.Windows.Forms.NumericUpDown.Value property by the
    /// System.Windows.Forms.NumericUpDown.Increment value.
    /// </summary>
    public override void UpButton()
    {
      // Value is read around the base call. At Maximum, before and after are equal and the event
      // still fires; with 9.5, Increment 1 and Maximum 10, the pair is 9.5 and 10.
      decimal valueBefore = Value;
      
      base.UpButton();
      
      decimal valueAfter = Value;
      
      UpDownClickEventArgs e = new UpDownClickEventArgs( UpDownButton.Up, valueBefore, valueAfter );
      
      // Fire event.
      if ( UpDownButtonClick != null )
      {
        // Raised after the base call, which has already raised ValueChanged if the value moved.
        UpDownButtonClick( this, e );
      }
    }

    /// <summary>
    /// Decrements the System.Windows.Forms.NumericUpDown.Value property by the
    /// System.Windows.Forms.NumericUpDown.Increment value.
    /// </summary>
    public override void DownButton()
    {
      decimal valueBefore = Value;
      
      // At Minimum the value stays put, but UpDownButtonClick is still raised.
      base.DownButton();
      
      decimal valueAfter = Value;
      
      UpDownClickEventArgs e = new UpDownClickEventArgs( UpDownButton.Down, valueBefore, valueAfter );
      
      // Fire event.
      if ( UpDownButtonClick != null )
      {
        UpDownButtonClick( this, e );
      }
    }
    #endregion
    
    #region Mouse Event Handling
    /// <summary>
    /// Gets or sets the mouse hover time.
    /// </summary>
    [Browsable(true)]
    [Category("Mouse"),
    Description( "The mouse hover time, in milliseconds, for the MouseHover event." ),
    DefaultValue(400),
    RefreshProperties(RefreshProperties.None)]
    public int MouseHoverTime
    {
      get
      {
        return tmrHover.Interval;
      }
      set
      {
        // Zero or negative values are ignored and the current interval is kept; Timer.Interval
        // does not accept values below 1.
        if ( value > 0 )
        {
          tmrHover.Interval = value;
        }
      }
    }
    
    private void TextBox_MouseEnter( object sender, EventArgs e )
    {
      tmrHover.Start();
      
      if ( MouseEnter != null )
      {
        MouseEnter( this, e );
      }
    }
    
    private void tmrHover_Tick( object sender, EventArgs e )
    {
      // The timer stops on its first tick, so MouseHover fires once per pause and not on every
      // interval; the next move restarts it.
      tmrHover.Stop();
      
      if ( MouseHover != null )
      {
        MouseHover( this, e );
      }
    }
    
    private void TextBox_MouseLeave( object sender, EventArgs e )
    {
      // Stops the countdown so MouseHover never fires after the pointer has left.
      tmrHover.Stop();
      
      if ( MouseLeave != null )
      {
        MouseLeave( this, e );
      }
    }

    private void TextBox_MouseMove( object sender, MouseEventArgs e )
    {
      // Stopping first restarts the countdown. MouseHover then fires only after the pointer has
      // stayed still for a full interval.
      tmrHover.Stop();
      tmrHover.Start();
      
      if ( MouseMove != null )
      {
        MouseMove( this, e );
      }
    }
    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
      {
        // components owns tmrHover, so disposing it also disposes the timer.
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tmrHover = new System.Windows.Forms.Timer(this.components);
      ( (System.ComponentModel.ISupportInitialize) ( this ) ).BeginInit();
      this.SuspendLayout();
      // 
      // tmrHover
      //
      tmrHover.Tick += new EventHandler(tmrHover_Tick);
      
      ( (System.ComponentModel.ISupportInitialize) ( this ) ).EndInit();
      this.ResumeLayout( false );
    }
    #endregion
  }
}
