using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using AlreNor;
using AlreNor.Controls;
using AlreNor.Devices;
using AlreNor.Extensions;
using AlreNor.Windows;
using Win32 = AlreNor.Windows.Win32;
using PointR = AlreNor.Types.PointR;
using RectangleR = AlreNor.Types.RectangleR;
using Thread = System.Threading.Thread;

namespace PointingMagnifier
{
	/// <summary>
	/// This is PM3's simple replacement cursor form.  It may operate in two modes:
	/// cursor mode, where the shape of the form is a ball cursor, and lens mode,
	/// where it provides end-to-end magnification of whatever it sits on top of.
	/// </summary>
	public class CursorForm : Form
	{
		// CursorMode enumeration
		//
		public enum CursorMode { Off, On, Lens }
		
		// Class constants
		//
		static readonly Color InputTransparentColor = Color.DarkGray;
		static readonly Color InputTransparentAnimationColor = Color.Gray;

		// Other constants
		const int CrosshairsLength = 15;      // in pixels
		const int LensAnimationDuration = 275;// in ms
		/// <summary>
		/// Pause, in ms, that gives other windows time to react before this form changes again.
		/// </summary>
		const int NapTime = 55;               // in ms
		const int KnurlingLength = 19;        // in pixels

		// CursorForm mouse states
		//
		enum MouseState
		{
			/// <summary>
			/// Magnify, Nudge and the wheel handler act only in Up.
			/// </summary>
			Up,
			LCursorDown, RCursorDown,
			LCursorDwell, RCursorDwell,
			LCursorDrag, RCursorDrag,
			DownInsideLens, DwellInsideLens,
			DragInsideLens,
			DownOnLensBorder,
			DownOutsideLens,
		};
		
		#region Private Fields

		// Components
		private AlreNor.Controls.StateTimer stmrCursorFill;
		private AlreNor.Controls.StateTimer stmrLensDwell;
		private AlreNor.Controls.StateTimer stmrLensClick;
		private Timer tmrCursorWheel;
		private Timer tmrAnimateLens;
		private IContainer components;

		// Objects
		MainForm _main;
		RawInputMouse _rim;
		CursorWrapper _pointer;

		// Constructor vars
		//
		bool _formClosing;          // used to suppress RawInput after Closing but before clean up
		CursorMode _mode;           // indicates cursor or lens
		MouseState _mouse;          // indicates the current mouse state
		/// <summary>
		/// Its coordinate space depends on the state. It is a screen point for cursor-mode presses,
		/// the mapped real-screen point for DownInsideLens, and a client point (the grab offset)
		/// for DownOnLensBorder.
		/// </summary>
		Point _downPt;              // CursorForm point of MouseDown event
		bool _suppressed;           // indicates suppression of our handling
		bool _synthesized;          // indicates synthesized events

		// Lens vars
		Bitmap _bmpLens;            // the lens we magnify
		Bitmap _bmpScreen;          // a screenshot from the Screen under CursorForm
		Screen _dragScreen;         // a reference to the Screen when dragging
		Size _offset;               // offsets when point has to be mapped but is off-screen
		long _tStartLensAnimation;  // for lens animation

		// Gain vars
		uint _gainBeforeMagnified;  // keeps pointer gain level when lens is off
		
		// Fill vars
		long _tStartDwellAnimation; // for dwell fill animation
		int _dwellFillRadius;       // for dwell fill animation

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs this CursorForm for the given main form.  The form appears as a round
		/// cursor centered on the pointer once it is loaded.
		/// </summary>
		public CursorForm( MainForm main )
		{
			InitializeComponent();

			// double-buffer stuff
			this.SetStyle( ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );

			// assign vars
			_main = main;
			_pointer = new CursorWrapper();
			
			// allow session lock/unlock to be handled
			SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;

			// prepare our alternate ways of interpreting mouse input
			// so that we can implement dwell-mouse behavior
			_rim = new RawInputMouse( "CursorForm Raw Input Mouse" );
			// Handlers are attached here, but raw input starts only when Load registers the
			// handle.
			_rim.RawMouseDown += RawInputMouse_MouseDown;
			_rim.RawMouseMove += RawInputMouse_MouseMove;
			_rim.RawMouseUp += RawInputMouse_MouseUp;
			_rim.RawMouseWheel += RawInputMouse_MouseWheel;
			// no need for register RIM because it's done in Load

			// visual events
			_main.Model.VisualPropertiesChanged += VisualProperties_Changed;
		}

		#endregion

		#region Methods, Window Events, Control Events
		
		/// <summary>
		/// Catch raw input messages when they appear in the WndProc.
		/// </summary>
		protected override void WndProc( ref Message m )
		{
			// ignore system close commands
			if( m.Msg == 0x0112 && m.WParam == (IntPtr)0xF060 ) // WM_SYSCOMMAND, SC_CLOSE
			{
				// Alt+F4 and the system menu cannot close the cursor; closing has to come through
				// code.
				return;
			}

			// pass raw input on to _rim
			if( m.Msg == Win32.WM_INPUT )
			{
				// Raw input is forwarded before default processing, and base still runs.
				_rim.ProcessRawInput( m.LParam );
			}

			// handle it
			base.WndProc( ref m );
		}

		private void CursorForm_Load( object sender, EventArgs e )
		{
			// make this a non-activating tool window
			uint exstyle = Win32.GetWindowLong( this.Handle, Win32.GWL_EXSTYLE );
			// WS_EX_NOACTIVATE keeps clicks on the cursor from taking focus from the window being
			// worked on. WS_EX_TOOLWINDOW keeps the form out of the taskbar and Alt+Tab.
			Win32.SetWindowLong( this.Handle, Win32.GWL_EXSTYLE,
				exstyle | Win32.WS_EX_TOOLWINDOW | Win32.WS_EX_NOACTIVATE );

			// make this window topmost without moving, sizing, or activating it
			Win32.SetWindowPos( this.Handle, new IntPtr( -1 ), // HWND_TOPMOST
				0, 0, 0, 0, 0x0013u ); // SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE

			// set the cursor size from the model's radius and make it circular
			int radius = _main.Model.Radius;
			this.Width = radius * 2;
			this.Height = radius * 2;
			// The region must follow the size change so the clipped circle matches the new square.
			DefineCircleRgn( radius );

			// center the cursor form on the mouse location
			Center = _pointer.Position;

			// register _rim to receive raw input
			_rim.Register( this.Handle, true );
		}

		bool FormIsAlive
		{
			// Raw input and timer callbacks can arrive after closing begins, so code that touches
			// the handle checks this first.
			get { return !_formClosing && IsHandleCreated && !Disposing && !IsDisposed; }
		}

		private void CursorForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			// Closing is marked only if no other handler cancelled it.
			_formClosing = !e.Cancel;
		}

		private void CursorForm_FormClosed( object sender, FormClosedEventArgs e )
		{
			// stop all timers
			StopAllTimers();

			// unregister _rim
			_rim?.Unregister();

			// stop handling session lock/unlock; the static event would keep this form alive
			SystemEvents.SessionSwitch -= SystemEvents_SessionSwitch;

			// demagnify if need be
			if( _mode == CursorMode.Lens )
			{
				// Demagnify leaves the mode at On, so the block below also runs and the lens ends
				// fully off.
				Demagnify( false );
			}

			// otherwise make the main cursor visible again if coming from simple cursor mode
			if( _mode == CursorMode.On )
			{
				TurnOff();
			}

			// free memory used by images
			_bmpLens?.Dispose();
			_bmpScreen?.Dispose();
		}

		/// <summary>
		/// Draws cursor crosshairs, fill animation, or magnifier, as appropriate.
		/// </summary>
		private void CursorForm_Paint( object sender, PaintEventArgs e )
		{
			// if we're in the regular cursor mode...
			if( _mode == CursorMode.On )
			{
				// do we have mouse-down dwell animation?
				if( _mouse == MouseState.LCursorDown && _dwellFillRadius < this.Width / 2 )
				{
					// draw dwell circle fill
					Brush fillBrush = new SolidBrush( InputTransparentAnimationColor );
					Point ctr = new Point( this.Width / 2, this.Height / 2 );
					e.Graphics.FillEllipse( fillBrush, ctr.X - _dwellFillRadius, ctr.Y - _dwellFillRadius,
						_dwellFillRadius * 2, _dwellFillRadius * 2 );
					fillBrush.Dispose();
				}
				
				// draw crosshairs
				if( _main.Model.Crosshairs == MainModel.CrosshairsStyle.Invert )
				{
					// draw inverting crosshairs
					Win32.POINT pt = Win32.POINT.Empty;
					IntPtr hdc = e.Graphics.GetHdc();
					// R2_NOT inverts the pixels under the lines, so the crosshairs show on any
					// background.
					Win32.SetROP2( hdc, Win32.R2_NOT );
					Point pos = new Point( this.Width / 2, this.Height / 2 );
					Win32.MoveToEx( hdc, pos.X - CrosshairsLength, pos.Y, ref pt );
					Win32.LineTo( hdc, pos.X + CrosshairsLength, pos.Y );
					Win32.MoveToEx( hdc, pos.X, pos.Y - CrosshairsLength, ref pt );
					Win32.LineTo( hdc, pos.X, pos.Y + CrosshairsLength );

					// release the hDC
					e.Graphics.ReleaseHdc( hdc );
				}
				else if( _main.Model.Crosshairs != MainModel.CrosshairsStyle.None )
				{
					// draw black or white crosshairs
					Pen pen = _main.Model.Crosshairs == MainModel.CrosshairsStyle.Black
						? Pens.Black : Pens.White;
					Point pos = new Point( this.Width / 2, this.Height / 2 );
					e.Graphics.DrawLine( pen, pos.X - CrosshairsLength, pos.Y, pos.X + CrosshairsLength, pos.Y );
					e.Graphics.DrawLine( pen, pos.X, pos.Y - CrosshairsLength, pos.X, pos.Y + CrosshairsLength );
				}

				// if the form is input-transparent, draw a thick border around the entire form
				if( WindowEx.GetInputTransparent( Handle ) )
				{
					// The thick border shows that the form is currently click-through.
					Pen borderPen = new Pen( _main.Model.Color, 4 );
					e.Graphics.DrawEllipse( borderPen, 0, 0, Width, Height );
					borderPen.Dispose();
				}

				// we're done with this work now
				return;
			}
			
			// if we're in magnify mode...
			if( _mode == CursorMode.Lens && _bmpLens != null )
			{
				// draw lens portion by stretching the mirrored contents
				e.Graphics.DrawImage( _bmpLens, 0, 0, Width, Height );

				// draw drag window
				int border = (int)( _main.Model.DragBorderPct * Width / 2.0 );
				// The border is a fraction of the form radius: pct 0.2 on a 300-px lens gives 30
				// px. The pen is twice as wide because it is centered on the ellipse edge and its
				// outer half falls outside the circular region. Alpha 153 of 255 keeps it partly
				// see-through.
				Pen dragBorderPen = new Pen( Color.FromArgb( 153, _main.Model.Color ), border * 2f );
				e.Graphics.DrawEllipse( dragBorderPen, 0, 0, Width, Height );
				dragBorderPen.Dispose();

				// draw gripping pins to suggest draggability
				Point center = new Point( Width / 2, Height / 2 );
				Win32.POINT pt = Win32.POINT.Empty;
				IntPtr hdc = e.Graphics.GetHdc();

				// white knurling on the default color, inverted knurling otherwise
				if( _main.Model.Color == Color.DodgerBlue )
				{
					Win32.SetROP2( hdc, 16 ); // R2_WHITE
				}
				else
				{
					Win32.SetROP2( hdc, Win32.R2_NOT );
				}

				//  knurling on top
				Point top = new Point( center.X, border / 2 );
				Win32.MoveToEx( hdc, top.X - 9, top.Y - 4, ref pt );
				Win32.LineTo( hdc, top.X + KnurlingLength, top.Y - 4 );
				Win32.MoveToEx( hdc, top.X - 9, top.Y, ref pt );
				Win32.LineTo( hdc, top.X + KnurlingLength, top.Y );
				Win32.MoveToEx( hdc, top.X - 9, top.Y + 4, ref pt );
				Win32.LineTo( hdc, top.X + KnurlingLength, top.Y + 4 );

				// knurling on bottom
				Point bottom = new Point( center.X, Height - border / 2 );
				Win32.MoveToEx( hdc, bottom.X - 9, bottom.Y - 4, ref pt );
				Win32.LineTo( hdc, bottom.X + KnurlingLength, bottom.Y - 4 );
				Win32.MoveToEx( hdc, bottom.X - 9, bottom.Y, ref pt );
				Win32.LineTo( hdc, bottom.X + KnurlingLength, bottom.Y );
				Win32.MoveToEx( hdc, bottom.X - 9, bottom.Y + 4, ref pt );
				Win32.LineTo( hdc, bottom.X + KnurlingLength, bottom.Y + 4 );

				// knurling on left side
				Point left = new Point( border / 2, center.Y );
				Win32.MoveToEx( hdc, left.X - 4, left.Y - 9, ref pt );
				Win32.LineTo( hdc, left.X - 4, left.Y + KnurlingLength );
				Win32.MoveToEx( hdc, left.X, left.Y - 9, ref pt );
				Win32.LineTo( hdc, left.X, left.Y + KnurlingLength );
				Win32.MoveToEx( hdc, left.X + 4, left.Y - 9, ref pt );
				Win32.LineTo( hdc, left.X + 4, left.Y + KnurlingLength );

				// knurling on right side
				Point right = new Point( Width - border / 2, center.Y );
				Win32.MoveToEx( hdc, right.X - 4, right.Y - 9, ref pt );
				Win32.LineTo( hdc, right.X - 4, right.Y + KnurlingLength );
				Win32.MoveToEx( hdc, right.X, right.Y - 9, ref pt );
				Win32.LineTo( hdc, right.X, right.Y + KnurlingLength );
				Win32.MoveToEx( hdc, right.X + 4, right.Y - 9, ref pt );
				Win32.LineTo( hdc, right.X + 4, right.Y + KnurlingLength );

				// The hdc must be released before the Graphics is used again.
				e.Graphics.ReleaseHdc( hdc );

				// draw inner border
				e.Graphics.DrawEllipse( Pens.LightGray, border, border, Width - border * 2, Height - border * 2 );

				// draw outer border
				Pen outerDragBorderPen = new Pen( Brushes.Black, 2f );
				e.Graphics.DrawEllipse( outerDragBorderPen, 0, 0, Width, Height );
				outerDragBorderPen.Dispose();
			}
		}

		private void SystemEvents_SessionSwitch( object sender, SessionSwitchEventArgs e )
		{
			// on lock, stop receiving raw input, demagnify, and show the system pointer
			if( e.Reason == SessionSwitchReason.SessionLock )
			{
				// On lock, raw input stops and the system pointer is shown unfrozen; a lens is
				// demagnified with the pointer mapped out.
				_rim?.Unregister();
				
				if( _mode == CursorMode.Lens )
				{
					Demagnify( true );
				}
				
				_pointer.Visible = true;
				_pointer.Unfreeze();
			}
				
			// on unlock, recenter the cursor and receive raw input again
			else if( e.Reason == SessionSwitchReason.SessionUnlock )
			{
				if( _mode == CursorMode.On )
				{
					Center = _pointer.Position;
				}
				
				_rim?.Register( Handle, true );
			}
		}
		
		/// <summary>
		/// Reacts to visual property changes in the Model.
		/// </summary>
		private void VisualProperties_Changed( object sender, MainModel.VisualProperties e )
		{
			// radius changed
			if( (e & MainModel.VisualProperties.Radius) != 0 )
			{
				Radius = _main.Model.Radius;
			}

			// drag border changed
			if( (e & MainModel.VisualProperties.DragBorder) != 0 && _mode == CursorMode.Lens )
			{
				Refresh();
			}

			// visual transparency changed
			if( (e & MainModel.VisualProperties.Transparency) != 0 )
			{
				Opacity = 1.0 - _main.Model.Transparency;
			}

			// visual color changed
			if( (e & MainModel.VisualProperties.Color) != 0 )
			{
				BackColor = _main.Model.Color;
			}

			// crosshairs style changed
			if( (e & MainModel.VisualProperties.Crosshairs) != 0 && _mode == CursorMode.On )
			{
				Refresh();
			}
		}

		#endregion

		#region Window Properties
		
		/// <summary>
		/// Returns the mode of the CursorForm: off, simple cursor, or magnifier lens.
		/// </summary>
		public CursorMode Mode
		{
			get { return _mode; }
		}
		
		/// <summary>
		/// Gets or sets the center point of the CursorForm in the cursor mode.
		/// </summary>
		public Point Center
		{
			get
			{
				Point ctr = new Point( Width / 2, Height / 2 );
				return PointToScreen( ctr );
			}
			set
			{
				Left = value.X - Width / 2;
				Top = value.Y - Height / 2;
			}
		}

		/// <summary>
		/// Gets or sets the radius of the CursorForm in cursor mode.  The center point stays fixed.
		/// </summary>
		public int Radius
		{
			// Reading Radius squares the form as a side effect, taking Width as the truth.
			get
			{
				// keep the form square
				if( Width != Height )
					Height = Width;
				
				return Width / 2;
			}
			set
			{
				int cx = Left + Width / 2;
				int cy = Top + Height / 2;
				// The center stays put: growing from 50 to 150 moves Left and Top back by 100.
				Left = cx - value;
				Top = cy - value;
				Width = value * 2;
				Height = value * 2;
				DefineCircleRgn( value );
            
				// force repaint
				Refresh();
			}
		}
		
		public event EventHandler<double> OpacityChanged;

		public new double Opacity
		{
			get { return base.Opacity; }
			set
			{
				// Raised only on a real change.
				if( value != base.Opacity )
				{
					base.Opacity = value;
					OpacityChanged?.Invoke( this, value );
				}
			}
		}

		#endregion

		#region Magnifier

		/// <summary>
		/// Turns on replacement cursor.
		/// </summary>
		public void TurnOn()
		{
			// ignore unless in the off state
			if( _mode != CursorMode.Off )
			{
				return;
			}

			// turn the CursorForm "on"
			_mode = CursorMode.On;
			_suppressed = false;

			// a little business to keep the focused window focused
			IntPtr hWnd = Win32.GetForegroundWindow();

			// center the cursor form on the original pre-action cursor location and show it
			Center = _pointer.Position;
			_pointer.Visible = false;
			Visible = true;

			// restore the foregrounded window handle
			Win32.SetForegroundWindow( hWnd );
			this.BringToFront();
		}

		/// <summary>
		/// Turns off the replacement cursor.
		/// </summary>
		public void TurnOff()
		{
			// ignore if already in off state
			if( _mode == CursorMode.Off )
			{
				return;
			}

			// since we're turning magnification off, stop all timers
			StopAllTimers();

			// clean up suppression state if need be
			if( _suppressed )
			{
				Unsuppress();
			}

			// if we're in magnifier mode, demagnify first
			if( _mode == CursorMode.Lens )
			{
				// Demagnify leaves the mode at On, so the block below then turns the cursor off; a
				// lens is unwound through cursor mode.
				Demagnify( true );
			}

			// turn the CursorForm "off"
			if( _mode == CursorMode.On )
			{
				_mode = CursorMode.Off;
				Visible = false;
				WindowEx.SetInputTransparent( Handle, false );
				BackColor = _main.Model.Color;
				_pointer.Visible = true;
				_pointer.Unfreeze();
			}
		}

		/// <summary>
		/// Magnifies, based upon where the cursor currently resides.
		/// </summary>
		public void Magnify()
		{
			// ignore unless we're in the cursor state with the mouse up
			if( _mode != CursorMode.On || _mouse != MouseState.Up )
			{
				return;
			}

			// remember the gain level so we can restore it upon exiting lens mode
			_gainBeforeMagnified = ControlPanelEx.MouseGain;

			// switch to lens mode
			_mode = CursorMode.Lens;
			// Hidden before the capture so the scrape gets what lies underneath. The scrape covers
			// the cursor-sized Bounds, which the animation then stretches to lens size.
			Visible = false;
			BackColor = SystemColors.Control;
			Opacity = 1.0; // because animation requires it

			// if we're bringing the window to the top on magnify, do it before we capture the screen
			if( _main.Model.BringToTopOnMagnify )
			{
				// focus the landed window
				Win32.SetForegroundWindow( WindowEx.GetWindowAt( Center, true ) );

				// give the window time to come forward
				Thread.Sleep( NapTime );
			}

			// collect screen image
			_bmpLens = DrawingEx.ScrapePixelsFromScreen( Bounds, ContentAlignment.MiddleCenter );

			// turn the form back on, and bring it to the front
			Visible = true;
			BringToFront();

			// because magnify lens animation may leave things offscreen
			_offset = Size.Empty;

			// initiate lens animation
			_tStartLensAnimation = TimeEx.NowMs;
			tmrAnimateLens.Start();
		}

		private void tmrAnimateLens_Tick( object sender, EventArgs e )
		{
			long now = TimeEx.NowMs;

			// check time to see if we should still grow the lens
			if( now - _tStartLensAnimation <= LensAnimationDuration )
			{
				// The lens grows from the model radius to radius × magnification. With radius 50
				// and magnification 3 the expansion is 100, so the form radius eases from 50 to
				// 150 over 275 ms while the scraped 100-pixel square is stretched across it.
				int expansion = (int)( _main.Model.Radius * _main.Model.Magnification ) - _main.Model.Radius;
				double pct = AnimationEx.SlowInOut( _tStartLensAnimation, now, LensAnimationDuration );
				Radius = (int)( _main.Model.Radius + pct * expansion );
			}
			else
			{
				// kill the timer
				tmrAnimateLens.Stop();

				// end at the full lens size, which the last tick may have fallen short of
				Radius = (int)( _main.Model.Radius * _main.Model.Magnification );

				// move the lens back onscreen if it extends past the screen
				Screen screen = Screen.FromPoint( Center );
				if( !screen.Bounds.Contains( Bounds ) )
				{
					// proportion is the fraction of the unmagnified source square that lies past
					// the screen edge on each axis. It stays zero on an axis that fits.
					SizeF proportion = new SizeF();
					RectangleF r = new RectangleF(
						Center.X - _main.Model.Radius, Center.Y - _main.Model.Radius,
						_main.Model.Radius * 2, _main.Model.Radius * 2 );
					if( r.Left < screen.Bounds.Left )
					{
						proportion.Width = ( screen.Bounds.Left - r.Left ) / r.Width;
					}
					else if( r.Right > screen.Bounds.Right )
					{
						proportion.Width = ( r.Right - screen.Bounds.Right + 1 ) / r.Width;
					}

					if( r.Top < screen.Bounds.Top )
					{
						proportion.Height = ( screen.Bounds.Top - r.Top ) / r.Height;
					}
					else if( r.Bottom > screen.Bounds.Bottom )
					{
						proportion.Height = ( r.Bottom - screen.Bounds.Bottom + 1 ) / r.Height;
					}

					// these decide how far to move the lens relative to its position on screen
					// and provide offsets to neutralize effects of image scraping and dragging in those cases
					if( Bounds.Left < screen.Bounds.Left )
					{
						// Shift the lens inward but leave the same fraction of it off screen, so
						// its edge stays aligned with its scraped content. Example: radius 50,
						// magnification 3, center 20 px right of the screen's left edge. The
						// source square sticks out 30 of 100 px (0.3) and the 300-px lens sticks
						// out 130 px, so the offset is 130 − 90 = 40.
						_offset.Width = screen.Bounds.Left - Bounds.Left - (int)( proportion.Width * Bounds.Width );
					}
					else if( Bounds.Right > screen.Bounds.Right )
					{
						// The +1 in the proportion and the −1 here appear only on the right and
						// bottom edges, where Right and Bottom lie one past the last pixel.
						_offset.Width = screen.Bounds.Right - Bounds.Right + (int)( proportion.Width * Bounds.Width ) - 1;
					}
					if( Bounds.Top < screen.Bounds.Top )
					{
						_offset.Height = screen.Bounds.Top - Bounds.Top - (int)( proportion.Height * Bounds.Height );
					}
					else if( Bounds.Bottom > screen.Bounds.Bottom )
					{
						_offset.Height = screen.Bounds.Bottom - Bounds.Bottom + (int)( proportion.Height * Bounds.Height ) - 1;
					}
					// The pointer moves with the lens so it keeps its place over the content.
					// LensPointToScreen subtracts _offset again, and Magnify and Demagnify clear
					// it.
					Location += _offset;
					_pointer.Position += _offset;
				}

				_pointer.Visible = true;

				// set gain factor to what user wants when magnified
				if( _main.Model.MagnifiedGain != -1 )
				{
					// A MagnifiedGain of −1 leaves the current gain in place.
					ControlPanelEx.MouseGain = (uint)_main.Model.MagnifiedGain;
				}
			}
		}

		/// <summary>
		/// Stops magnifying so the user is looking at a simple replacement cursor.  If
		/// mapPointerToScreen is true, maps the pointer from the magnifier back to screen.
		/// </summary>
		public void Demagnify( bool mapPointerToScreen )
		{
			// ignore unless in lens mode
			if( _mode != CursorMode.Lens )
			{
				return;
			}

			// switch back to the cursor
			_mode = CursorMode.On;

			// figure out where to put the pointer
			if( mapPointerToScreen )
			{
				// Map the pointer before _offset is cleared and before Radius shrinks the form.
				// LensPointToScreen reads the current lens Bounds and _offset, so mapping later
				// would go through the cursor-sized square instead of the lens.
				Point pos = _pointer.Position;
				if( Contains( pos ) )
				{
					_pointer.Position = LensPointToScreen( pos );
				}
			}

			// because magnify lens animation may leave things offscreen
			_offset = Size.Empty;

			// hide the lens
			Visible = false;

			// remember the current foreground window so it can be restored
			IntPtr hWnd = Win32.GetForegroundWindow();

			// restore CursorForm's appearance and behavior
			Radius = _main.Model.Radius;
			// Set Center only after Radius. The Radius setter keeps the old lens center while
			// resizing, and only this line moves the cursor onto the pointer.
			Center = _pointer.Position;
			BackColor = _main.Model.Color;
			Opacity = 1.0 - _main.Model.Transparency;
			_pointer.Visible = false;

			// turn the cursor back on
			Visible = true;

			// restore pointer gain level saved as it was when magnification began
			if( ControlPanelEx.MouseGain != _gainBeforeMagnified )
			{
				ControlPanelEx.MouseGain = _gainBeforeMagnified;
			}

			// restore the foregrounded window handle
			Win32.SetForegroundWindow( hWnd );
			
			// remove bitmap from memory
			_bmpLens?.Dispose();

			// ensure we're updated graphically
			Update();
		}
		
		#endregion

		#region Suppression

		/// <summary>
		/// Suppresses CursorForm operation.
		/// </summary>
		public void Suppress()
		{
			// ignore if already suppressed
			if( _suppressed )
			{
				return;
			}

			// if the cursor was on, turn it off and show main cursor
			if( _mode == CursorMode.On )
			{
				StopAllTimers();
				_suppressed = true;
				Visible = false;
				WindowEx.SetInputTransparent( Handle, false );
				BackColor = _main.Model.Color;
				_pointer.Visible = true;
			}

			// if the cursor is magnified, hide the lens
			if( _mode == CursorMode.Lens )
			{
				// In lens mode the mode stays Lens. Only the form is hidden and the pointer mapped
				// out, so Unsuppress can rebuild the lens in place.
				StopAllTimers();
				_suppressed = true;

				// map the pointer back to screen
				Point pos = _pointer.Position;
				if( Contains( pos ) )
				{
					_pointer.Position = LensPointToScreen( pos );
				}

				Visible = false;

				// restore pointer gain level saved as it was when magnification began
				if( ControlPanelEx.MouseGain != _gainBeforeMagnified )
				{
					ControlPanelEx.MouseGain = _gainBeforeMagnified;
				}
			}
		}

		/// <summary>
		/// Unsuppresses the cursor.
		/// </summary>
		public void Unsuppress()
		{
			// ignore if already unsuppressed
			if( !_suppressed )
			{
				return;
			}

			// if in the on state, restore cursor and turn on
			if( _mode == CursorMode.On )
			{
				_suppressed = false;
				Center = _pointer.Position;
				Visible = true;
				_pointer.Visible = false;
			}

			// if in the magnified state, scrape lens and turn on
			if( _mode == CursorMode.Lens )
			{
				_suppressed = false;

				// snap a virtual "screenshot" of the form's contents
				// if we're going back into lens mode
				Point pos = LensPointToScreen( Center );
				int radius = _main.Model.Radius; // ..which is what is getting magnified
				// The lens is refilled from the live screen under its mapped center, using the
				// unmagnified radius.
				_bmpLens = DrawingEx.ScrapePixelsFromScreen(
					new Point( pos.X - radius, pos.Y - radius ),
					new Size( radius * 2, radius * 2 ),
					ContentAlignment.MiddleCenter );

				// map the cursor to its magnified location if it was in the lens
				Point oldPointerPos = _pointer.Position;
				Point lensPointerPos = ScreenPointToLens( oldPointerPos );

				// now restore the point (if on lens)
				if( Contains( lensPointerPos ) || Contains( oldPointerPos ) )
				{
					// The pointer moves into the lens if either its mapped or its current position
					// lies within the form.
					_pointer.Position = lensPointerPos;
				}
				
				// user requests specific magnification gain when lens is on
				if( _main.Model.MagnifiedGain != -1 && Contains( lensPointerPos ) )
				{
					// The magnified gain applies only when the pointer ends up inside the lens.
					ControlPanelEx.MouseGain = (uint)_main.Model.MagnifiedGain;
				}

				// re-turn the lens back on
				Visible = true;
				Refresh();
			}
			BringToFront();
		}

		public bool Suppressed
		{
			get { return _suppressed; }
		}
		#endregion

		#region Keyboard Manipulation
		
		/// <summary>
		/// Nudges the cursor form in the direction and amount specified.
		/// </summary>
		public void Nudge( int dx, int dy )
		{
			// ignore if the form is off or if mouse isn't up
			if( _mode == CursorMode.Off || _mouse != MouseState.Up )
			{
				return;
			}

			// keep the nudged form within the global display bounds
			Rectangle bounds = ControlPanelEx.GetGlobalDisplayBounds();
			// Left is pinned so the form's center (Left + Radius) stays inside the global display
			// bounds. With bounds 0–1920 and radius 50, Left runs from −50 to 1869 and the center
			// from 0 to 1919. In lens mode Radius is the lens radius.
			int x = (int)GeotrigEx.PinValue( Left + dx, bounds.Left - Radius, bounds.Right - Radius - 1 );
			int y = (int)GeotrigEx.PinValue( Top + dy, bounds.Top - Radius, bounds.Bottom - Radius - 1 );
			
			// if in cursor mode
			if( _mode == CursorMode.On )
			{
				// move the cursor
				Location = new Point( x, y );
				
				// position the pointer dead center
				_pointer.Position = Center;
			}
			
			// if in magnifier mode
			else if( _mode == CursorMode.Lens )
			{
				// first move pointer if it was in form
				if( Contains( _pointer.Position ) )
				{
					// move the point identically (so it can stay in lens while it is nudged)
					_pointer.Position = new Point(
						_pointer.Position.X + ( x - Left ),
						_pointer.Position.Y + ( y - Top ) );
				}

				// relocate the form
				Location = new Point( x, y );

				// newly snap to the virtual "screenshot" of the form's contents
				Point pos = LensPointToScreen( Center );
				int radius = _main.Model.Radius;
				// Hide the lens before scraping so it does not capture itself. The source square
				// is centered on the real point under the lens center and uses the unmagnified
				// radius.
				Visible = false;

				// set the focus window and raise its Z-order; the window under the lens
				// if the user requested it, otherwise the current foreground window
				IntPtr hWnd = _main.Model.BringToTopOnMagnify
					? WindowEx.GetWindowAt( pos, true )
					: Win32.GetForegroundWindow();
				Win32.SetForegroundWindow( hWnd );
				Win32.BringWindowToTop( hWnd );

				_bmpLens?.Dispose();
				_bmpLens = DrawingEx.ScrapePixelsFromScreen(
					new Point( pos.X - radius, pos.Y - radius ),
					new Size( radius * 2, radius * 2 ),
					ContentAlignment.MiddleCenter );
				Visible = true;
				Refresh();
				Activate();
				BringToFront();
			}
		}

		#endregion

		#region Helpers
		
		/// <summary>
		/// Makes the form region circular with the given radius.
		/// </summary>
		private void DefineCircleRgn( int radius )
		{
			GraphicsPath circlePath = new GraphicsPath();
			circlePath.AddEllipse( 0, 0, radius * 2, radius * 2 );
			Region = new Region( circlePath );
			circlePath.Dispose();
		}

		/// <summary>
		/// Returns true iff the point (specified in screen coordinates)
		/// is contained within the circular CursorForm.
		/// </summary>
		private bool Contains( Point screenPt )
		{
			// Radius is the current form radius, so in lens mode the test covers the whole lens
			// including the drag border.
			return GeotrigEx.Distance( (PointR)Center, (PointR)screenPt ) <= Radius;
		}

		/// <summary>
		/// Returns true iff the point (specified in client coordinates (i.e., the form))
		/// is within the drag border.
		/// </summary>
		private bool PointInDragBorder( Point clientPt )
		{
			if( _mode != CursorMode.Lens )
			{
				return false;
			}

			// The ring runs from Radius × (1 − pct), exclusive, to Radius, inclusive. With radius
			// 150 and pct 0.2, client distances over 120 up to 150 count. Outside lens mode the
			// result is always false.
			double borderDist = _main.Model.DragBorderPct * Radius;
			double innerBoundaryDist = Radius - borderDist;
			double clientPtDist = GeotrigEx.Distance( new PointR( Width / 2.0, Height / 2.0 ), (PointR)clientPt );
			return innerBoundaryDist < clientPtDist && clientPtDist <= Radius;
		}

		/// <summary>
		/// Returns the screen point that the given lens point maps to.
		/// </summary>
		private Point LensPointToScreen( Point lensPt )
		{
			// actual radius
			int radius = _main.Model.Radius;

			// create square containing this circle using the actual radius
			Rectangle fromRect = new Rectangle( Center.X - radius, Center.Y - radius, radius * 2, radius * 2 );

			// map the point from the lens bounds and remove the offset
			Point mapped = (Point)GeotrigEx.MapPoint( (PointR)lensPt, (RectangleR)Bounds, (RectangleR)fromRect );
			// Maps from the lens bounds onto the unmagnified square of model radius around Center,
			// then removes _offset. With a 300-px lens and radius 50, a point 30 px right of the
			// lens center maps 10 px right of it. Callers pass screen coordinates of a point on
			// the lens.
			mapped.Offset( -_offset.Width, -_offset.Height );
			return mapped;
		}

		/// <summary>
		/// Returns the lens point that the given screen point maps to.
		/// </summary>
		private Point ScreenPointToLens( Point screenPt )
		{
			// actual radius
			int radius = _main.Model.Radius;

			// create square containing this circle using the actual radius
			// we subtract the offsets because we'll map "to" the lens bounds, not the
			// other way around
			Rectangle fromRect = new Rectangle( Center.X - _offset.Width - radius,
				Center.Y - _offset.Height - radius, radius * 2, radius * 2 );

			// we map to lens bounds not the other way around
			return (Point)GeotrigEx.MapPoint( (PointR)screenPt, (RectangleR)fromRect, (RectangleR)Bounds );
		}
		
		/// <summary>
		/// Synthesizes a mouse event with the given button, and sends it immediately.
		/// When sendWait is true, pending messages are processed after sending.
		/// </summary>
		private void Synthesize( MouseEx.ButtonAction action, MouseButtons button, bool sendWait )
		{
			// The flag must stay set while DoEvents runs, because the synthesized input is
			// dispatched here and every mouse handler returns early while it is set. It is cleared
			// at the end so later real input is handled again.
			_synthesized = true;
			MouseEx.TakeAction( action, button );
			if( sendWait )
			{
				Application.DoEvents();
			}
			_synthesized = false;
		}

		/// <summary>
		/// Makes me transparent to mouse events, to allow synthesized events to get through.
		/// If successful, focuses and returns the window handle found at the given screen
		/// point; otherwise, returns IntPtr.Zero.
		/// </summary>
		private IntPtr MakeMeTransparent( Point focusWindowAt )
		{
			// make me input-transparent and focus the window underneath
			IntPtr hWnd = IntPtr.Zero;
			// On failure nothing changes and IntPtr.Zero is returned; callers compare the result
			// with the main form handle. The BackColor change marks the click-through state.
			if( WindowEx.SetInputTransparent( Handle, true ) )
			{
				BackColor = InputTransparentColor;
				hWnd = WindowEx.GetWindowAt( focusWindowAt, true );
				Win32.SetForegroundWindow( hWnd );
			}

			// return the window handle
			return hWnd;
		}

		/// <summary>
		/// Makes me opaque and once again capturing mouse events.
		/// </summary>
		private void MakeMeOpaque()
		{
			// reset the form for future events
			if( WindowEx.SetInputTransparent( Handle, false ) )
			{
				// The color is restored only if the style change succeeded.
				BackColor = _main.Model.Color;
			}
		}

		/// <summary>
		/// Stops all timers involved in this form.
		/// </summary>
		private void StopAllTimers()
		{
			stmrLensClick.Stop();
			stmrCursorFill.Stop();
			stmrLensDwell.Stop();
			tmrCursorWheel.Stop();
			tmrAnimateLens.Stop();
		}

		#endregion

		#region Mouse Event Handling, Raw Input (from _rim)
		
		/// <summary>
		/// Mouse down event that arrives as raw input from _rim.
		/// </summary>
		private void RawInputMouse_MouseDown( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _mode == CursorMode.Off || _suppressed || _synthesized )
			{
				return;
			}

			// if magnified and pressed outside the lens, demagnify and let the press through
			if( _mode == CursorMode.Lens && _mouse == MouseState.Up && !Contains( e.Location ) )
			{
				// Demagnify without mapping, since the press is outside the lens. The form then
				// turns input-transparent so the real press reaches the window under it. The raw
				// release resets DownOutsideLens to Up.
				_mouse = MouseState.DownOutsideLens;
				Demagnify( false );
				MakeMeTransparent( e.Location );
			}
		}

		#endregion

		#region Mouse Event Handling

		/// <summary>
		/// Mouse down event.
		/// </summary>
		private void CursorForm_MouseDown( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _suppressed || _synthesized )
			{
				return;
			}

			// if the cursor is on...
			if( _mode == CursorMode.On )
			{
				if( e.Button == MouseButtons.Left )
				{
					_mouse = MouseState.LCursorDown;
					_downPt = PointToScreen( e.Location );
					_tStartDwellAnimation = TimeEx.NowMs;
					// The MouseEventArgs travel as timer state so the tick can synthesize with the
					// same button.
					stmrCursorFill.Start( e );
				}
				else if( e.Button == MouseButtons.Right )
				{
					_mouse = MouseState.RCursorDown;
					_downPt = PointToScreen( e.Location );
				}
			}

			// if the cursor is magnified...
			else if( _mode == CursorMode.Lens )
			{
				// on the border of the lens...
				if( PointInDragBorder( e.Location ) )
				{
					_mouse = MouseState.DownOnLensBorder;
					_downPt = e.Location;

					// get location of the Screen we're about to capture
					Point pos = LensPointToScreen( Center );
					Visible = false;

					// find out what screen this is on and store it
					Screen screen = Screen.FromPoint( pos );
					// The form is hidden for the screenshot so its own pixels are not captured.
					// Capture keeps move events arriving when the pointer leaves the form during
					// the drag.
					_bmpScreen = DrawingEx.Screenshot( screen );
					_dragScreen = screen;
					Visible = true;
					Activate();
					BringToFront();
					Capture = true;
                
					uint currentGain = ControlPanelEx.MouseGain;
					// setting mouse gain for optimal drag
					if( _main.Model.MagnifiedGain == -1 && currentGain != _gainBeforeMagnified )
					{
						// A border drag uses the full gain, magnified or original, not the halved
						// gain set while hovering on the border.
						ControlPanelEx.MouseGain = _gainBeforeMagnified;
					}
					else if( _main.Model.MagnifiedGain != -1 && currentGain != _main.Model.MagnifiedGain )
					{
						ControlPanelEx.MouseGain = (uint)_main.Model.MagnifiedGain;
					}
				}
				// inside the lens...
				else
				{
					_mouse = MouseState.DownInsideLens;
					// e.Location is a client point. It becomes a screen point on the lens and is
					// then mapped to the real point beneath, so _downPt holds where the click
					// finally lands.
					Point screenDownPt = PointToScreen( e.Location );
					_downPt = LensPointToScreen( screenDownPt );
					stmrLensDwell.Start( e );
				}
			}
		}
		
		/// <summary>
		/// Tick event for CursorForm animating the cursor fill dwell event started at CursorForm_MouseDown in CursorMode.On.
		/// </summary>
		private void stmrCursorFill_Tick( object sender, object e )
		{
			// if we're still animating...
			long now = TimeEx.NowMs;
			MouseEventArgs mouseArgs = (MouseEventArgs)e;
			if( now - _tStartDwellAnimation <= _main.Model.ClickThruTime )
			{
				// animate the dwell fill
				double pct = AnimationEx.SlowInOut( _tStartDwellAnimation, now, _main.Model.ClickThruTime );
				// The fill radius eases from 0 to half the width over ClickThruTime, after which
				// the dwell click fires at _downPt.
				_dwellFillRadius = (int)( pct * ( Width / 2 ) );

				// tell the form to update
				Refresh();
			}
			// ..otherwise, we're done, so click and reset the circular portion
			else
			{
				// kill this timer
				stmrCursorFill.Stop();
				
				// set mouse state
				_mouse = MouseState.LCursorDwell;
				
				// begin the synthesis of a left-click
				_pointer.Freeze( _downPt );
				// The down is synthesized while this form still takes input, and _synthesized
				// hides it from this form's own handlers. The form then turns input-transparent so
				// the up lands on the window under _downPt. The up pumps messages only when that
				// window is not the main form.
				Synthesize( MouseEx.ButtonAction.Down, mouseArgs.Button, true );
				IntPtr hWnd = MakeMeTransparent( _downPt );
				Synthesize( MouseEx.ButtonAction.Up, mouseArgs.Button, hWnd != _main.Handle );
				_pointer.Unfreeze( _downPt );
			}
		}

		private void stmrLensDwell_Tick( object sender, object e )
		{
			// stop the timer
			stmrLensDwell.Stop();
			MouseEventArgs mouseArgs = (MouseEventArgs)e;

			// set mouse state
			_mouse = MouseState.DwellInsideLens;

			// demagnify after dwell is done
			Demagnify( false );
			// _downPt already holds the real-screen point, so the shrunken cursor sits where the
			// click goes.
			Center = _downPt;

			// synthesize mouse click
			_pointer.Freeze( _downPt );
			Synthesize( MouseEx.ButtonAction.Down, mouseArgs.Button, true );
			IntPtr hWnd = MakeMeTransparent( _downPt );
			Synthesize( MouseEx.ButtonAction.Up, mouseArgs.Button, hWnd != _main.Handle );
			_pointer.Unfreeze( _downPt );
		}
		
		/// <summary>
		/// Mouse move event that arrives as raw input from _rim.
		/// </summary>
		private void RawInputMouse_MouseMove( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _mode == CursorMode.Off || _suppressed || _synthesized )
			{
				return;
			}
			
			if( _mode == CursorMode.On )
			{
				// hide the main cursor
				if( _pointer.Visible )
				{
					_pointer.Visible = false;
				}

				// move the cursor form so that its center is at the mouse
				Center = e.Location;
				
				// handle mouse pressed dragging
				if( _mouse == MouseState.LCursorDown || _mouse == MouseState.RCursorDown )
				{
					// When the form has the model radius and _offset is empty, this mapping
					// returns the point unchanged. Movement beyond SystemInformation.DragSize
					// turns the press into a drag.
					Point dragPoint = LensPointToScreen( e.Location );
					Size dragSize = SystemInformation.DragSize;
					if( Math.Abs( dragPoint.X - _downPt.X ) > dragSize.Width ||
						Math.Abs( dragPoint.Y - _downPt.Y ) > dragSize.Height )
					{
						// kill this timer if he tries to drag away
						stmrCursorFill.Stop();
						
						// set mouse state
						MouseButtons button = _mouse == MouseState.LCursorDown
							? MouseButtons.Left : MouseButtons.Right;
						_mouse = button == MouseButtons.Left
							? MouseState.LCursorDrag : MouseState.RCursorDrag;

						// drag the synthesized mouse
						_pointer.Freeze( _downPt );
						Synthesize( MouseEx.ButtonAction.Down, button, true );
						IntPtr hWnd = MakeMeTransparent( _downPt );
						Synthesize( MouseEx.ButtonAction.Up, button, hWnd != _main.Handle );
						_pointer.Unfreeze( _downPt );
					}
				}
            }
			else if( _mode == CursorMode.Lens && !Contains( e.Location ) )
			{
				// Outside the lens with no button down, the pointer moves at the gain saved before
				// magnifying.
				if( _mouse == MouseState.Up )
				{
					// outside the lens, restore the original gain
					if( ControlPanelEx.MouseGain != _gainBeforeMagnified )
					{
						ControlPanelEx.MouseGain = _gainBeforeMagnified;
					}
				}
				else if( _mouse == MouseState.DownInsideLens )
				{
					// downed on the lens
					stmrLensDwell.Stop();
					
					// set mouse state
					_mouse = MouseState.DragInsideLens;

					// demagnify when the drag begins
					Demagnify( false );
					Center = _downPt;
					
					// synthesize mouse drag in cursor mode
					_pointer.Freeze( _downPt );
					Synthesize( MouseEx.ButtonAction.Down, e.Button, true );
					IntPtr hWnd = MakeMeTransparent( _downPt );
					Synthesize( MouseEx.ButtonAction.Up, e.Button, hWnd != _main.Handle );
					_pointer.Unfreeze( _downPt );
				}
			}
		}

		/// <summary>
		/// Mouse move event.
		/// </summary>
		private void CursorForm_MouseMove( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _mode != CursorMode.Lens || tmrAnimateLens.Enabled ||
				_suppressed || _synthesized )
			{
				// Skipped while the lens animation runs, since Radius and Bounds are still
				// changing.
				return;
			}
			
			// inside the drag border, show the move cursor and halve the gain while the mouse is up
			if( PointInDragBorder( e.Location ) )
			{
				if( Cursor.Current != Cursors.SizeAll )
				{
					Cursor.Current = Cursors.SizeAll;
				}

				if( _mouse == MouseState.Up )
				{
					uint currentGain = ControlPanelEx.MouseGain;
					if( _main.Model.MagnifiedGain == -1 && currentGain != _gainBeforeMagnified / 2 )
					{
						// On the drag border the pointer speed is halved and pinned to the Windows
						// speed range 1–20. Gain 10 gives 5; gain 1 gives 0, which is pinned to 1.
						ControlPanelEx.MouseGain = (uint)GeotrigEx.PinValue( _gainBeforeMagnified / 2, 1, 20 );
					}
					else if( _main.Model.MagnifiedGain != -1 && currentGain != _main.Model.MagnifiedGain / 2 )
					{
						ControlPanelEx.MouseGain = (uint)GeotrigEx.PinValue( _main.Model.MagnifiedGain / 2, 1, 20 );
					}
				}
			}
			// but, if outside border, and mouse is up, restore the gain again
			else
			{
				if( _mouse == MouseState.Up )
				{
					uint currentGain = ControlPanelEx.MouseGain;
					if( _main.Model.MagnifiedGain == -1 && currentGain != _gainBeforeMagnified )
					{
						ControlPanelEx.MouseGain = _gainBeforeMagnified;
					}
					else if( _main.Model.MagnifiedGain != -1 && currentGain != _main.Model.MagnifiedGain )
					{
						ControlPanelEx.MouseGain = (uint)_main.Model.MagnifiedGain;
					}
				}
			}

			// check if dragging by the border
			if( _mouse == MouseState.DownOnLensBorder )
			{
				// Subtracting the client grab point keeps the spot first pressed under the
				// pointer. Grabbed at (10, 150) and now at client (30, 160), the form moves 20
				// right and 10 down.
				Point pos = PointToScreen( new Point( e.X - _downPt.X, e.Y - _downPt.Y ) );
				Location = pos;

				// find out what screen this is on and compute new screenshot if Screen is different
				Point middle = LensPointToScreen( Center );
				Screen screen = Screen.FromPoint( middle );
				// Recapture only when the lens center crosses onto another screen. Otherwise each
				// move crops the one screenshot taken at press time, so the lens shows the screen
				// as it was then.
				if( !screen.Equals( _dragScreen ) )
				{
					// remember what screen we're on
					_dragScreen = screen;
					Visible = false;
					_bmpScreen?.Dispose();
					_bmpScreen = DrawingEx.Screenshot( screen );
					Visible = true;
					Activate();
					BringToFront();
					Capture = true;
				}

				// map the cursor location onto the current screen
				int x = middle.X - screen.Bounds.X;
				int y = middle.Y - screen.Bounds.Y;
				
				// view bitmap image
				int radius = _main.Model.Radius;
				double scaling = ControlPanelEx.GetDisplayScaling( middle );
				// The screenshot is cropped in display-scaled units. With scaling 1.5, radius 50
				// and x 400, the crop starts at 525 and is 150 wide.
				Rectangle srcRect = new Rectangle( (int)( ( x - radius ) * scaling ), (int)( ( y - radius ) * scaling ),
					(int)( radius * 2.0 * scaling ), (int)( radius * 2.0 * scaling ) );
				_bmpLens?.Dispose();
				_bmpLens = DrawingEx.ScrapePixelsFromBitmap( _bmpScreen, srcRect );

				// replot lens contents
				Refresh();
			}

			// if down inside the lens, a drag demagnifies and continues the drag in cursor mode
			if( _mouse == MouseState.DownInsideLens )
			{
				// determine if user is dragging now
				Point screenDragPoint = PointToScreen( e.Location );
				Point lensDragPoint = LensPointToScreen( screenDragPoint );
				Size dragSize = SystemInformation.DragSize;
				
				if( Math.Abs( lensDragPoint.X - _downPt.X ) > dragSize.Width ||
					Math.Abs( lensDragPoint.Y - _downPt.Y ) > dragSize.Height )
				{
					// kill this timer if he tries to drag away
					stmrLensDwell.Stop();
					
					// set mouse state
					_mouse = MouseState.DragInsideLens;

					// demagnify when the drag begins
					Demagnify( false );
					Center = _downPt;
					
					// synthesize mouse drag in cursor mode
					_pointer.Freeze( _downPt );
					Synthesize( MouseEx.ButtonAction.Down, e.Button, true );
					IntPtr hWnd = MakeMeTransparent( _downPt );
					Synthesize( MouseEx.ButtonAction.Up, e.Button, hWnd != _main.Handle );
					_pointer.Unfreeze( _downPt );
				}
			}
		}
		
		/// <summary>
		/// Mouse up event that arrives as raw input from _rim.
		/// </summary>
		private void RawInputMouse_MouseUp( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _mode == CursorMode.Off || _suppressed || _synthesized )
			{
				return;
			}
			
			// cancel any fill behavior
			stmrCursorFill.Stop();
			tmrAnimateLens.Stop();
			
			// cleanup from mouse down then up events on form
			if( _mode == CursorMode.On && _mouse == MouseState.Up )
			{
				// let the window-under do its thing
				Application.DoEvents();
				Thread.Sleep( NapTime );
				
				// bring form to front
				BringToFront();
				return;
			}
			else if( _mode == CursorMode.On )
			{
				// All these states end with the form in cursor mode and possibly
				// input-transparent; the lens states were demagnified before the release arrived.
				// The nap lets the window underneath take the release before the form turns opaque
				// again.
				if( _mouse == MouseState.LCursorDwell || _mouse == MouseState.LCursorDrag ||
					_mouse == MouseState.RCursorDwell || _mouse == MouseState.RCursorDrag ||
					_mouse == MouseState.DwellInsideLens || _mouse == MouseState.DragInsideLens ||
					_mouse == MouseState.DownOutsideLens )
				{
					// cleanup from end of dwell or drag in cursor mode
					Thread.Sleep( NapTime );
					
					// The form may have begun closing while messages were pumped, and MakeMeOpaque
					// touches the handle.
					if( FormIsAlive )
					{
						MakeMeOpaque();
					}
					
					_mouse = MouseState.Up;
				}
			}
			
			// finish a drag by the lens border
			if( _mode == CursorMode.Lens && _mouse == MouseState.DownOnLensBorder )
			{
				// With BringToTopOnMagnify, the window under the released lens is raised and the
				// lens is refilled from the live screen rather than the drag screenshot, around the
				// real point under its center.
				if( _main.Model.BringToTopOnMagnify )
				{
					Point pos = LensPointToScreen( Center );
					int radius = _main.Model.Radius;
					Visible = false;

					IntPtr hWnd = WindowEx.GetWindowAt( pos, true );
					Win32.SetForegroundWindow( hWnd );
					Win32.BringWindowToTop( hWnd );
					_bmpLens?.Dispose();
					_bmpLens = DrawingEx.ScrapePixelsFromScreen(
						new Point( pos.X - radius, pos.Y - radius ),
						new Size( radius * 2, radius * 2 ),
						ContentAlignment.MiddleCenter );
                
					Visible = true;
					Refresh();
				}
				// Releases the capture taken when the border was pressed.
				Capture = false;
				BringToFront();

				// free memory from screenshot image
				_bmpScreen?.Dispose();

				// set mouse state
				_mouse = MouseState.Up;
			}
		}

		/// <summary>
		/// Mouse click event.
		/// </summary>
		private void CursorForm_MouseClick( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _suppressed || _synthesized )
			{
				return;
			}

			// if we're in cursor mode
			if( _mode == CursorMode.On && _mouse == MouseState.LCursorDown &&
				e.Button == MouseButtons.Left )
			{
				stmrCursorFill.Stop();
				// Magnify acts only in the Up state, so the state is reset before the call. A left
				// click released before the dwell fill completes therefore opens the lens.
				_mouse = MouseState.Up;
				Magnify();
				return;
			}
			else if( _mode == CursorMode.On && _mouse == MouseState.RCursorDown &&
				e.Button == MouseButtons.Right )
			{
				// reset the right mouse state
				_mouse = MouseState.Up;
				Point pos = PointToScreen( e.Location );

				// freeze the pointer
				_pointer.Freeze( pos );

				// let the click pass through to the window underneath
				MakeMeTransparent( pos );
				Synthesize( MouseEx.ButtonAction.Click, e.Button, true );
				Thread.Sleep( NapTime );
				
				if( FormIsAlive )
				{
					MakeMeOpaque();
				}
				
				// unfreeze the pointer
				_pointer.Unfreeze( pos );
			}
				
			// if in magnifier mode
			else if( _mode == CursorMode.Lens && _mouse == MouseState.DownInsideLens )
			{
				// stop the dwell timer
				stmrLensDwell.Stop();
				
				// turn off mouse state
				_mouse = MouseState.Up;
				Point pos = PointToScreen( e.Location );

				// freeze the pointer
				_pointer.Freeze( pos );

				// wait to see whether a double-click follows
				stmrLensClick.Interval = SystemInformation.DoubleClickTime;
				// The click is held back for the double-click time, and
				// CursorForm_MouseDoubleClick stops this timer, so a double-click is not also sent
				// as a single click. This overrides the designer's 270 ms interval.
				stmrLensClick.Start( e );
			}
		}

		/// <summary>
		/// Once we don't see the mouse double-click, we engage as though a regular click occurred.
		/// </summary>
		private void stmrLensClick_Tick( object sender, object e )
		{
			// stop the timer
			stmrLensClick.Stop();
			MouseEventArgs mouseArgs = (MouseEventArgs)e;
			
			// find the screen point under the clicked lens point
			Point pos = PointToScreen( mouseArgs.Location );
			// Mapped before Demagnify, which shrinks the form and clears _offset.
			Point screenPt = LensPointToScreen( pos );
			
			// demagnify
			Demagnify( false );

			// move the cursor to the point
			Center = screenPt;

			// freeze the pointer
			_pointer.Freeze( screenPt );
			
			// let the click pass through to the window underneath
			MakeMeTransparent( screenPt );
			Synthesize( MouseEx.ButtonAction.Click, mouseArgs.Button, true );
			Thread.Sleep( NapTime );
			
			if( FormIsAlive )
			{
				MakeMeOpaque();
			}
			
			// unfreeze the pointer
			_pointer.Unfreeze( screenPt );
		}

		/// <summary>
		/// Mouse double click event.
		/// </summary>
		private void CursorForm_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			// ignore unless turned on
			if( _suppressed || _synthesized )
			{
				return;
			}

			// if in cursor mode, reset on a double right-click
			if( _mode == CursorMode.On && _mouse == MouseState.RCursorDown &&
				e.Button == MouseButtons.Right )
			{
				// A right double-click only resets the state; nothing is passed through.
				_mouse = MouseState.Up;
				return;
			}

			// check if in magnifier mode
			if( _mode == CursorMode.Lens && _mouse == MouseState.DownInsideLens )
			{
				// stop the clicking and dwelling timers
				stmrLensClick.Stop();
				// Both timers are stopped so neither the delayed single click nor the dwell fires
				// after the double-click.
				stmrLensDwell.Stop();

				// reset the mouse state
				_mouse = MouseState.Up;
				Point pos = PointToScreen( e.Location );
				// Mapped before Demagnify, which shrinks the form and clears _offset.
				Point screenPt = LensPointToScreen( pos );

				// demagnify before synthesizing
				Demagnify( false );
				Center = screenPt;

				// freeze the cursor
				_pointer.Freeze( screenPt );

				// pass the double-click through to the window underneath
				MakeMeTransparent( screenPt );
				Synthesize( MouseEx.ButtonAction.DoubleClick, e.Button, true );
				Thread.Sleep( NapTime );

				if( FormIsAlive )
				{
					MakeMeOpaque();
				}

				// unfreeze the pointer
				_pointer.Unfreeze( screenPt );
			}
		}

		#endregion

		#region Wheel Event Handling, Raw Input

		private void RawInputMouse_MouseWheel( object sender, MouseEventArgs e )
		{
			if( _mode == CursorMode.Off || _suppressed || _synthesized )
			{
				return;
			}
			
			// stop it if it's started
			tmrCursorWheel.Stop();
			
			if( _mode == CursorMode.On && _mouse == MouseState.Up )
			{
				// if we're on main window, change the radius
				if( Win32.GetForegroundWindow() == _main.Handle )
				{
					// one step per wheel notch
					int notches = e.Delta / SystemInformation.MouseWheelScrollDelta;
					// One radius step per wheel notch: a delta of 240 at 120 per notch gives +2,
					// and negative deltas shrink.
					_main.UpdateRadiusWidget( Radius + notches );
                    return;
				}
				// otherwise.....
				else
				{
					// hide the cursor form and pass the wheel on to the window underneath
					if( Visible )
					{
						Visible = false;
						Thread.Sleep( NapTime );

						// Only the first event of a burst is synthesized, after the form is hidden
						// and given a nap; the notch count is passed as the button argument. Every
						// event restarts the 250 ms timer, so the form reappears 250 ms after the
						// last one.
						Synthesize( e.Delta > 0 ? MouseEx.ButtonAction.Forward : MouseEx.ButtonAction.Backward,
							(MouseButtons)Math.Abs( e.Delta / SystemInformation.MouseWheelScrollDelta ), true );
					}

					// start the timer, to turn back on the cursor form in a while
					tmrCursorWheel.Start();
				}
			}
		}

		private void tmrCursorWheel_Tick( object sender, EventArgs e )
		{
			// stop this timer
			tmrCursorWheel.Stop();

			// make the form visible again
			Visible = true;
		}
		
		#endregion

		#region Designer Generated Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrAnimateLens = new System.Windows.Forms.Timer( this.components );
			this.stmrLensClick = new AlreNor.Controls.StateTimer( this.components );
			this.stmrLensDwell = new AlreNor.Controls.StateTimer( this.components );
			this.stmrCursorFill = new AlreNor.Controls.StateTimer( this.components );
			this.tmrCursorWheel = new System.Windows.Forms.Timer( this.components );
			this.SuspendLayout();
			// 
			// tmrAnimateLens
			// 
			this.tmrAnimateLens.Interval = 10;
			this.tmrAnimateLens.Tick += new System.EventHandler( this.tmrAnimateLens_Tick );
			// 
			// stmrLensClick
			// 
			this.stmrLensClick.Interval = 270;
			this.stmrLensClick.Tick += new System.EventHandler<object>( this.stmrLensClick_Tick );
			// 
			// stmrLensDwell
			// 
			this.stmrLensDwell.Interval = 585;
			this.stmrLensDwell.Tick += new System.EventHandler<object>( this.stmrLensDwell_Tick );
			// 
			// stmrCursorFill
			// 
			this.stmrCursorFill.Interval = 10;
			this.stmrCursorFill.Tick += new System.EventHandler<object>( this.stmrCursorFill_Tick );
			// 
			// tmrCursorWheel
			// 
			this.tmrCursorWheel.Interval = 250;
			this.tmrCursorWheel.Tick += new System.EventHandler( this.tmrCursorWheel_Tick );
			// 
			// CursorForm
			// 
			this.AccessibleDescription = "Circular replacement cursor";
			this.AccessibleName = "Cursor";
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.BackColor = System.Drawing.Color.DodgerBlue;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size( 300, 300 ); // actual Radius set in Load
			this.ControlBox = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CursorForm";
			this.Opacity = 0.5;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.MediumOrchid;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.CursorForm_FormClosing );
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler( this.CursorForm_FormClosed );
			this.Load += new System.EventHandler( this.CursorForm_Load );
			this.Paint += new System.Windows.Forms.PaintEventHandler( this.CursorForm_Paint );
			this.MouseClick += new System.Windows.Forms.MouseEventHandler( this.CursorForm_MouseClick );
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.CursorForm_MouseDoubleClick );
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.CursorForm_MouseDown );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.CursorForm_MouseMove );
			this.ResumeLayout( false );
		}
		#endregion

	}
}
