/*
 * Runs the settings window of a circular on-screen cursor and lens, and drives the cursor window
 * it owns. The constructor reads the model from settings and builds the cursor window. Load copies
 * the model into the controls through LoadModelValues, either hides to the tray or activates, and
 * registers raw keyboard input last; from then on WndProc passes each WM_INPUT to the reader,
 * whose key events run the global shortcuts. Control handlers write each change into the shared
 * model, which FormClosed saves and the File menu writes to or reads from XML; the file, colour
 * and About dialogs run on background STA threads and reach the form through Invoke or
 * BeginInvoke. Turning the cursor on or off and magnifying it go through ToggleCursor and
 * ToggleMagnify, which also keep the button and menu text in step, while the radius and
 * magnification boxes cap each other against the smallest screen's shorter side.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using AlreNor.Controls;
using AlreNor.Devices;
using AlreNor.Extensions;
using AlreNor.Types;
using AlreNor.Windows;

namespace PointingMagnifier
{
    /// <summary>
    /// This is the settings window and the owner of the circular cursor window. Each control's
    /// handler writes its change straight into the model, which is saved to settings on close and
    /// can be written to or read from XML. Raw keyboard input drives the global shortcuts.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// This is how long, in milliseconds, the balloons about the radius and factor limits stay
        /// up.
        /// </summary>
        private const int DefaultBalloonDuration = 10000;
        /// <summary>
        /// These equal the designer maximums and are restored before the radius and factor limits
        /// are recomputed.
        /// </summary>
        private const int DefaultMaxRadius = 500;
        /// <summary>
        /// This is a decimal, like NumericUpDown.Maximum, so it is assigned without conversion. It
        /// is the factor's cap before the current radius narrows it.
        /// </summary>
        private const decimal DefaultMaxMagnification = 30m;

        /// <summary>
        /// WM_SYSCOMMAND carries a system-menu command in wParam, and SC_CLOSE is the command the
        /// title-bar close button sends. Both are uint because they are also posted through
        /// Win32.PostMessage to hide the window.
        /// </summary>
        private const uint WM_SYSCOMMAND = 0x0112;
        private const uint SC_CLOSE = 0xF060;
        /// <summary>
        /// WM_INPUT delivers the raw keyboard data registered for in Load. The two menu-popup
        /// messages arrive when a drop-down or popup menu of this window is about to open and after
        /// it is gone. They are int so they compare directly with Message.Msg.
        /// </summary>
        private const int WM_INPUT = 0x00FF;
        private const int WM_INITMENUPOPUP = 0x0117;
        private const int WM_UNINITMENUPOPUP = 0x0125;
        /// <summary>
        /// This SetBkMode value draws text without filling its background, so the button colour
        /// shows through.
        /// </summary>
        private const int TRANSPARENT = 1;
        /// <summary>
        /// The value is DT_CENTER (0x1) | DT_VCENTER (0x4) | DT_SINGLELINE (0x20) | DT_NOCLIP
        /// (0x100) = 0x125. DT_VCENTER only takes effect together with DT_SINGLELINE.
        /// </summary>
        private const uint DT_CENTER_VCENTER_SINGLELINE_NOCLIP = 0x0125;

        /// <summary>
        /// This is the one model instance for the form's life. It is not replaced after the
        /// constructor, and an opened file is copied into it through the controls rather than
        /// swapped in. Model hands out this same instance.
        /// </summary>
        private MainModel _model;
        /// <summary>
        /// FormClosing sets this once a close goes ahead, and it is read only through FormIsAlive.
        /// </summary>
        private bool _formClosing;
        /// <summary>
        /// This holds the tick time of the last hide to the tray or tray-icon click, and -1 until
        /// the first.
        /// </summary>
        private long _tipLastShown;
        /// <summary>
        /// This is assigned once in the constructor, after the SessionSwitch subscription, and
        /// registered against the window handle in Load.
        /// </summary>
        private readonly RawInputKeyboard _rik;
        /// <summary>
        /// This is the circular cursor window, built in the constructor with this form passed in
        /// and closed in FormClosed. Its Mode (Off, On or Lens) decides what Escape, the arrows and
        /// the shortcuts do.
        /// </summary>
        private CursorForm _cursor;
        private bool _wmInitMenuPopup;
        /// <summary>
        /// This is the close box drawn on the tray menu's first item, in that item's coordinates,
        /// and it is recomputed each time the menu opens.
        /// </summary>
        private RectangleR _sysMenuCloseBox;
        /// <summary>
        /// This is the last pointer position over that item. It is used to detect crossing the box
        /// edge and to choose the box colour.
        /// </summary>
        private Point _sysMenuLastPt;
        /// <summary>
        /// Each of these four threads runs one modal dialog. A new thread starts only when its
        /// field is null or its thread has finished, so at most one dialog of each kind is open at
        /// a time.
        /// </summary>
        private Thread _aboutThread;
        private Thread _colorThread;
        private Thread _openThread;
        private Thread _saveThread;

        /// <summary>
        /// This holds the components created with it, such as the tray icon, tray menu, balloon
        /// tooltip and number boxes, and Dispose releases them together.
        /// </summary>
        private IContainer components;
        private NotifyIcon sysIcon;
        private Label lblMagnification;
        private EnterEscNumericUpDown numRadius;
        private Button cmdDefaults;
        private Label lblRadius;
        private EnterEscNumericUpDown numMagnification;
        private KeyShortcut keyCursor;
        private KeyShortcut keyMagnify;
        private KeyShortcut keySettings;
        private CheckBox chkSettingsOnStart;
        private CheckBox chkCursorOnStart;
        private ToolTipTrackBar trkSpeed;
        private CheckBox chkSpeed;
        private Button cmdHide;
        private Button cmdExit;
        private Button cmdCursor;
        private CheckBox chkCursor;
        private CheckBox chkMagnify;
        private CheckBox chkSettings;
        private Label lblTransparency;
        private EnterEscNumericUpDown numTransparency;
        private Button cmdColor;
        private Label lblColor;
        private CheckBox chkEscape;
        /// <summary>
        /// This balloon appears beside the radius or factor box when an Up click is stopped by the
        /// limit the other value sets.
        /// </summary>
        private ShowOnceToolTip ttRadMag;
        private Label lblCrosshairs;
        private ContextMenuStrip sysMenu;
        private ToolStripMenuItem sysCursor;
        private ToolStripMenuItem sysSettings;
        private ToolStripSeparator mniSep02;
        private ToolStripMenuItem sysExit;
        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mniCursor;
        private ToolStripMenuItem mniHide;
        private ToolStripSeparator mniSep00;
        private ToolStripMenuItem mniOpen;
        private ToolStripMenuItem mniSave;
        private ToolStripSeparator mniSep01;
        private ToolStripMenuItem mniExit;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mniAbout;
        private Label lblVersion;
        private CheckBox chkBringToTopOnMagnify;
        private CheckBox chkSuppress;
        private KeyShortcut keySuppress;
        private Label lblDragBorder;
        private EnterEscNumericUpDown numDragBorder;
        private TableLayoutPanel tblOptions;
        private Label lblOptions;
        private Label lblStartup;
        private TableLayoutPanel tblStartup;
        private TableLayoutPanel tblShortcuts;
        private Label lblShortcuts;
        private TableLayoutPanel tblMaster;
        private TableLayoutPanel tblButtons;
        private Label lblWhenMagnifying;
        private EnterEscNumericUpDown numClickThruTime;
        private ComboBox cboCrosshairs;
        private Label lblClickThruTime;
        private TableLayoutPanel tblArrows;
        private CheckBox chkArrows;
        private EnterEscNumericUpDown numArrows;

        /// <summary>
        /// The raw input reader is created here but registered in Load, once the window handle
        /// exists.
        /// </summary>
        public MainForm()
        {
            // InitializeComponent sets each designer value before attaching that control's
            // handler, and _model is read from settings only afterwards.
            InitializeComponent();
            _model = MainModel.ReadFromSettings();
            _tipLastShown = -1L;
            _formClosing = false;
            // On lock and unlock, the handler unregisters and then re-registers raw keyboard
            // input.
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            // Its key events are wired here, but it receives nothing until Register is called in
            // Load with the window handle.
            _rik = new RawInputKeyboard("MainForm Raw Input Keyboard");
            _rik.RawKeyDown += new EventHandler<KeyEventArgs>(RawInputKeyboard_KeyDown);
            _rik.RawKeyUp += new EventHandler<KeyEventArgs>(RawInputKeyboard_KeyUp);
            // The cursor window exists from here on but stays off until ToggleCursor turns it on.
            _cursor = new CursorForm(this);
        }

        protected override void WndProc(ref Message m)
        {
            // Closing the window from the title bar, Hide Window or Ctrl+W only hides it, and the
            // program keeps running in the tray. The exit paths call Close, which doesn't go
            // through SC_CLOSE.
            if (m.Msg == WM_SYSCOMMAND && m.WParam == (IntPtr)SC_CLOSE)
            {
                Hide();
                long now = TimeEx.NowTicks;
                // The balloon appears on the first hide and then at most once per hour. A value of
                // -1 means it has never been shown. Clicking the tray icon also restarts the hour.
                if (_tipLastShown == -1L || now - _tipLastShown > TimeSpan.TicksPerHour)
                {
                    // The balloon is requested for 1000 ms.
                    sysIcon.ShowBalloonTip(1000, "The Pointing Magnifier is here.", "The Pointing Magnifier is running, available here in the System Tray.", ToolTipIcon.Info);
                }
                // The time is stored whether or not the balloon showed, so every hide restarts the
                // hour. For example, hides at 0, 30 and 80 minutes show the balloon only the first
                // time, because each later hide comes less than an hour after the one before it.
                _tipLastShown = TimeEx.NowTicks;
                return;
            }
            // While a menu of this window is open, the cursor is turned off; it is turned back on
            // when the menu closes. _wmInitMenuPopup records that this code, not the user, turned
            // it off, so a cursor the user had off stays off.
            if (m.Msg == WM_INITMENUPOPUP)
            {
                if (_cursor.Mode != CursorForm.CursorMode.Off)
                {
                    _wmInitMenuPopup = true;
                    ToggleCursor();
                    return;
                }
            }
            else if (m.Msg == WM_UNINITMENUPOPUP)
            {
                if (_wmInitMenuPopup)
                {
                    _wmInitMenuPopup = false;
                    // If the cursor was turned back on some other way while the menu was open, it
                    // is left in its current mode.
                    if (_cursor.Mode == CursorForm.CursorMode.Off)
                    {
                        ToggleCursor();
                        return;
                    }
                }
            }
            else
            {
                if (m.Msg == WM_INPUT)
                {
                    // Raw keyboard input arrives as WM_INPUT. It is handed to the reader and then
                    // still goes to default processing.
                    _rik.ProcessRawInput(m.LParam);
                }
                base.WndProc(ref m);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The version comes from the executing assembly's own metadata, with a leading "v".
            lblVersion.Text = string.Format("v{0}", Assembly.GetExecutingAssembly().GetName().Version);
            // This places the label so its right edge sits 2 pixels beyond the client area's right
            // edge: (W − w + 2) + w = W + 2, where W is the client width and w the label width.
            lblVersion.Left = ClientRectangle.Width - lblVersion.Width + 2;
            // This runs before the window is hidden and before the cursor is turned on, so the
            // controls and _model already hold the stored values when either happens.
            LoadModelValues(_model);
            if (!_model.SettingsOnStart)
            {
                // This is posted rather than calling Hide, so it is handled after Load returns and
                // the form has been shown. WndProc then hides the window to the tray and shows the
                // balloon.
                Win32.PostMessage(Handle, WM_SYSCOMMAND, SC_CLOSE, 0);
            }
            else
            {
                Activate();
            }
            if (_model.CursorOnStart)
            {
                ToggleCursor();
            }
            // Registration comes last, so the global shortcuts act only once the controls hold the
            // loaded shortcuts.
            _rik.Register(Handle, true);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This is set only when closing goes ahead; a FormClosing handler that cancels leaves
            // the form alive.
            _formClosing = !e.Cancel;
        }

        /// <summary>
        /// This is true only while no accepted close has begun, the handle exists, and disposal has
        /// neither started nor finished.
        /// </summary>
        private bool FormIsAlive
        {
            get { return !_formClosing && IsHandleCreated && !Disposing && !IsDisposed; }
        }

        /// <summary>
        /// Raw input is unregistered first so no shortcut reaches the cursor while it closes. The
        /// tray icon is disposed here, as not every runtime puts it in components. The settings
        /// are saved last.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _rik?.Unregister();
            _cursor.Close();
            sysIcon.Dispose();
            _model.WriteToSettings();
        }

        /// <summary>
        /// Clicking empty form space moves focus off any number box or shortcut picker, so the
        /// arrow keys nudge the cursor again.
        /// </summary>
        private void MainForm_MouseClick(object sender, MouseEventArgs e)
        {
            cmdCursor.Focus();
        }

        /// <summary>
        /// Raw keyboard input is unregistered while the session is locked and registered again on
        /// unlock.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                _rik?.Unregister();
                return;
            }
            if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                _rik?.Register(Handle, true);
            }
        }

        /// <summary>
        /// The checks run in a fixed order, and the first match returns: Escape, then the arrow
        /// nudges, then the user shortcuts. So a shortcut made of Escape or a single arrow key is
        /// taken by the earlier checks while they apply.
        /// </summary>
        private void RawInputKeyboard_KeyDown(object sender, KeyEventArgs e)
        {
            // Pending window messages are handled before any key state or checkbox is read.
            Application.DoEvents();
            // The foreground window is looked up only when arrow nudging is on. Otherwise it stays
            // IntPtr.Zero, neither this form nor the cursor window matches it, and no nudge
            // happens.
            IntPtr foreground = chkArrows.Checked ? Win32.GetForegroundWindow() : IntPtr.Zero;
            // With arrows on and a foreground window that is neither this form nor the cursor,
            // arrowsActive stays true, so the arrow keys nudge the cursor even while another
            // application is in front. Only the focus rule below can turn it off, and only when
            // this form is in front.
            bool arrowsActive = chkArrows.Checked;
            // When this window is in front, arrows nudge only if the focused control doesn't use
            // arrow keys itself: number boxes, combo boxes, the speed slider and the shortcut
            // pickers keep them.
            if (foreground == Handle)
            {
                Control active = ActiveControl;
                arrowsActive = !(active is NumericUpDown) && !(active is ComboBox) && !(active is TrackBar) && !(active is KeyShortcut);
            }
            // Escape acts only when it is the only key down. It hides a plain cursor; in lens mode
            // it demagnifies instead.
            if (chkEscape.Checked && _cursor.Mode == CursorForm.CursorMode.On && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Escape))
            {
                ToggleCursor();
                return;
            }
            if (chkEscape.Checked && _cursor.Mode == CursorForm.CursorMode.Lens && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Escape))
            {
                ToggleMagnify();
                return;
            }
            // Each arrow check needs that arrow to be the only key down, so Shift+Left or two
            // arrows together nudge nothing and fall through to the shortcuts. Left and Up negate
            // the distance: with 50 pixels, Up calls Nudge(0, -50). A cursor in Off mode is never
            // nudged.
            if (arrowsActive || foreground == _cursor.Handle)
            {
                if (_cursor.Mode != CursorForm.CursorMode.Off && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Left))
                {
                    _cursor.Nudge((int)-numArrows.Value, 0);
                    return;
                }
            }
            if (arrowsActive || foreground == _cursor.Handle)
            {
                if (_cursor.Mode != CursorForm.CursorMode.Off && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Right))
                {
                    _cursor.Nudge((int)numArrows.Value, 0);
                    return;
                }
            }
            if (arrowsActive || foreground == _cursor.Handle)
            {
                if (_cursor.Mode != CursorForm.CursorMode.Off && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Up))
                {
                    _cursor.Nudge(0, (int)-numArrows.Value);
                    return;
                }
            }
            if (arrowsActive || foreground == _cursor.Handle)
            {
                if (_cursor.Mode != CursorForm.CursorMode.Off && KeyboardEx.IsOnlyKeyDown((Win32.VK)Keys.Down))
                {
                    _cursor.Nudge(0, (int)numArrows.Value);
                    return;
                }
            }
            // A shortcut is live only while its checkbox is checked; otherwise its picker's keys
            // are ignored. The cursor shortcut is tested before the magnify one, so if both hold
            // the same keys, only the cursor toggles.
            if (chkCursor.Checked && KeyboardEx.AreOnlyKeysDown(keyCursor.ShortcutVirtualKeys))
            {
                ToggleCursor();
                return;
            }
            if (chkMagnify.Checked && KeyboardEx.AreOnlyKeysDown(keyMagnify.ShortcutVirtualKeys))
            {
                ToggleMagnify();
                return;
            }
            // Suppression lasts while the keys are held. It starts once here, and
            // RawInputKeyboard_KeyUp lifts it as soon as the held keys no longer match exactly.
            if (chkSuppress.Checked && !_cursor.Suppressed && KeyboardEx.AreOnlyKeysDown(keySuppress.ShortcutVirtualKeys))
            {
                _cursor.Suppress();
                return;
            }
            // FormIsAlive keeps this shortcut from trying to show a window that is closing or
            // already disposed.
            if (chkSettings.Checked && FormIsAlive && KeyboardEx.AreOnlyKeysDown(keySettings.ShortcutVirtualKeys))
            {
                // This shows, restores and raises the window, and it does nothing to hide it if it
                // is already in front.
                ShowSettingsWindow();
            }
        }

        /// <summary>
        /// Only suppression reacts to a key release; every other shortcut acts on key down.
        /// </summary>
        private void RawInputKeyboard_KeyUp(object sender, KeyEventArgs e)
        {
            Application.DoEvents();
            if (chkSuppress.Checked && _cursor.Suppressed && !KeyboardEx.AreOnlyKeysDown(keySuppress.ShortcutVirtualKeys))
            {
                _cursor.Unsuppress();
            }
        }

        private bool DoShortcutOnMainForm(Keys keys)
        {
            return keys != Keys.Space
                && keys != Keys.Return
                && keys != Keys.Menu
                && keys != (Keys.Space | Keys.Alt)
                && keys != Keys.Tab
                && keys != (Keys.Tab | Keys.Shift);
        }

        /// <summary>
        /// This runs each time the File menu opens, since a shortcut, button or tray item may have
        /// toggled the cursor since the menu last showed.
        /// </summary>
        private void mnuFile_DropDownOpening(object sender, EventArgs e)
        {
            mniCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? "Show &Cursor" : "Hide &Cursor";
            // The shortcut text is written only when the cursor shortcut is on and has a base key;
            // otherwise the item keeps the string it already had.
            if (chkCursor.Checked && keyCursor.HasBaseKey)
            {
                mniCursor.ShortcutKeyDisplayString = KeyShortcut.ToString(keyCursor.Shortcut);
            }
            // Open and Save are both disabled while either file dialog is open, so only one file
            // dialog runs at a time.
            mniOpen.Enabled = (_openThread == null || !_openThread.IsAlive) && (_saveThread == null || !_saveThread.IsAlive);
            mniSave.Enabled = (_saveThread == null || !_saveThread.IsAlive) && (_openThread == null || !_openThread.IsAlive);
        }

        private void mniCursor_Click(object sender, EventArgs e)
        {
            ToggleCursor();
        }

        private void mniHide_Click(object sender, EventArgs e)
        {
            // Posting SC_CLOSE sends the hide through WndProc, so it behaves the same way as the
            // title-bar close, balloon included.
            Win32.PostMessage(Handle, WM_SYSCOMMAND, SC_CLOSE, 0);
        }

        private void mniOpen_Click(object sender, EventArgs e)
        {
            // A second Open dialog is not started while the first is still running.
            if (_openThread == null || !_openThread.IsAlive)
            {
                // The dialog runs on its own thread, so this form's message loop, and with it
                // WM_INPUT and the global shortcuts, keeps running meanwhile. Common dialogs need
                // an STA thread. As a background thread, it doesn't keep the process alive after
                // exit.
                _openThread = new Thread(new ThreadStart(RunOpenFileDialog));
                _openThread.Name = "Open File Dialog Thread";
                _openThread.SetApartmentState(ApartmentState.STA);
                _openThread.Priority = ThreadPriority.AboveNormal;
                _openThread.IsBackground = true;
                _openThread.Start();
            }
        }

        /// <summary>
        /// This runs on the Open thread. Everything that touches the form is passed to the UI
        /// thread through Invoke or BeginInvoke.
        /// </summary>
        private void RunOpenFileDialog()
        {
            // The dialog is created and shown on this STA thread, and only its result is taken to
            // the UI thread.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = false;
            dlg.AddExtension = true;
            dlg.DefaultExt = ".xml";
            dlg.Filter = "Pointing Magnifier Settings (*.xml)|*.xml";
            dlg.Title = "Open Settings";
            // The dialog starts in the roaming application-data folder, and RestoreDirectory sets
            // the process's current directory back after it closes.
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            dlg.RestoreDirectory = true;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Controls are touched only on the UI thread, through Invoke. The cursor is hidden
                // while the confirmation box is up and turned back on afterwards.
                Invoke(new MethodInvoker(() =>
                {
                    // Invoke blocks this dialog thread until the whole block returns, message
                    // boxes included, so _openThread stays alive and both file items stay disabled
                    // until then. The mode is saved so that only a cursor that was showing is
                    // turned back on.
                    CursorForm.CursorMode mode = _cursor.Mode;
                    if (mode != CursorForm.CursorMode.Off)
                    {
                        ToggleCursor();
                    }
                    if (!Visible)
                    {
                        Show();
                    }
                    Activate();
                    // A null result means the file couldn't be read, and the current settings are
                    // left unchanged.
                    MainModel model = MainModel.ReadFromXML(dlg.FileName);
                    if (model != null)
                    {
                        if (MessageBox.Show(this, "The settings file has been read. Do you want to apply these settings? (Your current settings will be overwritten.)", "Apply Settings?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The form stays hidden while every control is reset, then is shown
                            // again in its normal state.
                            Hide();
                            // The title gets the file name without its folder, for example
                            // "Pointing Magnifier 3 - mine.xml".
                            Text = string.Format("Pointing Magnifier 3 - {0}", Path.GetFileName(dlg.FileName));
                            // This sleep runs on the UI thread, so no message, raw keyboard input
                            // included, is handled during those 125 ms.
                            Thread.Sleep(125);
                            // LoadModelValues also pins the file model's radius and factor in
                            // place before copying them through the controls into _model.
                            LoadModelValues(model);
                            Show();
                            if (WindowState != FormWindowState.Normal)
                            {
                                WindowState = FormWindowState.Normal;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Unable to read XML settings file.", "Read Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    if (mode != CursorForm.CursorMode.Off)
                    {
                        ToggleCursor();
                        Activate();
                    }
                }));
                return;
            }
            // Only Cancel gives focus back to this form; any other result leaves focus where it
            // is.
            if (result == DialogResult.Cancel)
            {
                // BeginInvoke queues the activation on the UI thread without waiting, and this
                // thread then ends.
                BeginInvoke(new MethodInvoker(() => Activate()));
            }
        }

        private void mniSave_Click(object sender, EventArgs e)
        {
            if (_saveThread == null || !_saveThread.IsAlive)
            {
                _saveThread = new Thread(new ThreadStart(RunSaveFileDialog));
                _saveThread.Name = "Save File Dialog Thread";
                _saveThread.SetApartmentState(ApartmentState.STA);
                _saveThread.Priority = ThreadPriority.AboveNormal;
                _saveThread.IsBackground = true;
                _saveThread.Start();
            }
        }

        /// <summary>
        /// This mirrors RunOpenFileDialog. The dialog runs on its own thread, while the write and
        /// any error box run on the UI thread.
        /// </summary>
        private void RunSaveFileDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.AddExtension = true;
            dlg.DefaultExt = ".xml";
            dlg.Filter = "Pointing Magnifier Settings (*.xml)|*.xml";
            dlg.Title = "Save Settings As";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            dlg.RestoreDirectory = true;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // As with Open, Invoke keeps _saveThread alive until the block returns, so both
                // file items stay disabled while the error box is up.
                Invoke(new MethodInvoker(() =>
                {
                    // This writes _model, which the control handlers keep in step with the form.
                    // On failure the cursor is hidden around the error box, the same way as when
                    // opening.
                    if (!_model.WriteToXML(dlg.FileName))
                    {
                        CursorForm.CursorMode mode = _cursor.Mode;
                        if (mode != CursorForm.CursorMode.Off)
                        {
                            ToggleCursor();
                        }
                        Activate();
                        MessageBox.Show(this, "Unable to write XML settings file.", "Write Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        if (mode != CursorForm.CursorMode.Off)
                        {
                            ToggleCursor();
                            Activate();
                        }
                    }
                    else
                    {
                        // Only a successful write changes the title to the saved file's name.
                        Text = string.Format("Pointing Magnifier 3 - {0}", Path.GetFileName(dlg.FileName));
                        Activate();
                    }
                }));
                return;
            }
            if (result == DialogResult.Cancel)
            {
                BeginInvoke(new MethodInvoker(() => Activate()));
            }
        }

        /// <summary>
        /// Unlike the SC_CLOSE paths, Close runs FormClosing and FormClosed, which unregister raw
        /// input, close the cursor window and save the settings.
        /// </summary>
        private void mniExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void mnuHelp_DropDownOpening(object sender, EventArgs e)
        {
            // The About item is greyed out while an About box is still open.
            mniAbout.Enabled = _aboutThread == null || !_aboutThread.IsAlive;
        }

        private void mniAbout_Click(object sender, EventArgs e)
        {
            if (_aboutThread == null || !_aboutThread.IsAlive)
            {
                _aboutThread = new Thread(new ThreadStart(RunAboutBox));
                _aboutThread.Name = "About Box Thread";
                _aboutThread.SetApartmentState(ApartmentState.STA);
                _aboutThread.Priority = ThreadPriority.AboveNormal;
                _aboutThread.IsBackground = true;
                _aboutThread.Start();
            }
        }

        private void RunAboutBox()
        {
            // ShowDialog runs the About box's own message loop on this thread, so the settings
            // window keeps handling input meanwhile.
            AboutForm about = new AboutForm();
            about.ShowDialog();
            // After the box closes, focus returns to this form on the UI thread.
            BeginInvoke(new MethodInvoker(() => Activate()));
        }

        private void sysIcon_MouseClick(object sender, MouseEventArgs e)
        {
            _tipLastShown = TimeEx.NowTicks;
            // A left click shows the settings window, and a right click toggles the tray menu.
            if (e.Button == MouseButtons.Left)
            {
                ShowSettingsWindow();
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                if (sysMenu.Visible)
                {
                    sysMenu.Close(ToolStripDropDownCloseReason.CloseCalled);
                    return;
                }
                // A right click toggles the tray menu, which is placed so its bottom edge sits at
                // the pointer.
                Point pt = new Point(Cursor.Position.X, Cursor.Position.Y - sysMenu.Height);
                sysMenu.Show(pt);
            }
        }

        private void sysMenu_Opening(object sender, CancelEventArgs e)
        {
            // As with the File menu, the tray items are refreshed at each opening. Shortcut
            // strings are written only when the matching shortcut is on and has a base key.
            sysCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? "Show &Cursor" : "Hide &Cursor";
            if (chkCursor.Checked && keyCursor.HasBaseKey)
            {
                sysCursor.ShortcutKeyDisplayString = KeyShortcut.ToString(keyCursor.Shortcut);
            }
            if (chkSettings.Checked && keySettings.HasBaseKey)
            {
                sysSettings.ShortcutKeyDisplayString = KeyShortcut.ToString(keySettings.Shortcut);
            }
            Graphics g = Graphics.FromHwnd(sysMenu.Handle);
            Font font = new Font(FontFamily.GenericSansSerif, 16f);
            // The font and Graphics exist only to measure the "×" and are disposed straight after.
            // For example, with an item 164 pixels wide and a "×" measuring 20 by 25, the box
            // spans x 144 to 164 and y 0 to 17.5.
            SizeF size = g.MeasureString("×", font);
            font.Dispose();
            g.Dispose();
            // The close box sits at the right end of the first tray item. It is as wide as "×" in
            // a 16-point sans-serif font and 0.7 of that text's height tall, starting at the top.
            // The last pointer position is reset to the origin for the new opening.
            _sysMenuCloseBox = new RectangleR(sysCursor.Width - size.Width, 0d, size.Width, 0.7 * size.Height);
            _sysMenuLastPt = Point.Empty;
        }

        private void sysMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Focus moving to another application doesn't close the tray menu; every other close
            // reason still does.
            e.Cancel = e.CloseReason == ToolStripDropDownCloseReason.AppFocusChange;
        }

        private void sysCursor_MouseMove(object sender, MouseEventArgs e)
        {
            bool nowInside = _sysMenuCloseBox.Contains((PointR)e.Location);
            bool wasInside = _sysMenuCloseBox.Contains((PointR)_sysMenuLastPt);
            // The box is repainted only when the pointer crosses its edge, not on every move.
            if ((nowInside && !wasInside) || (!nowInside && wasInside))
            {
                sysCursor.Invalidate((Rectangle)_sysMenuCloseBox);
            }
            _sysMenuLastPt = e.Location;
        }

        private void sysCursor_Paint(object sender, PaintEventArgs e)
        {
            RectangleF box = (RectangleF)_sysMenuCloseBox;
            box.Width--;
            // The box is red while the pointer is over it and gray otherwise. It is drawn one
            // pixel narrower than the box.
            e.Graphics.FillRectangle(_sysMenuCloseBox.Contains((PointR)_sysMenuLastPt) ? Brushes.Red : Brushes.Gray, box);
            Font font = new Font(FontFamily.GenericSansSerif, 16f);
            SizeF size = e.Graphics.MeasureString("×", font);
            // The "×" is measured again with the paint Graphics and drawn 3 pixels above the
            // item's top, with its left edge where the box begins when the two measurements agree.
            e.Graphics.DrawString("×", font, Brushes.White, sysCursor.Width - size.Width, -3f);
            font.Dispose();
        }

        private void sysCursor_MouseUp(object sender, MouseEventArgs e)
        {
            // A release inside the close box doesn't toggle the cursor.
            if (!_sysMenuCloseBox.Contains((PointR)e.Location))
            {
                ToggleCursor();
            }
        }

        private void sysSettings_Click(object sender, EventArgs e)
        {
            // The tray menu is closed first with CloseCalled, a reason sysMenu_Closing does not
            // cancel.
            sysMenu.Close(ToolStripDropDownCloseReason.CloseCalled);
            ShowSettingsWindow();
        }

        private void sysExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This returns the same instance the handlers write to, so a caller sees each change as
        /// soon as the control's handler has run.
        /// </summary>
        public MainModel Model
        {
            get { return _model; }
        }

        private void chkCursorOnStart_CheckedChanged(object sender, EventArgs e)
        {
            _model.CursorOnStart = chkCursorOnStart.Checked;
        }

        private void chkSettingsOnStart_CheckedChanged(object sender, EventArgs e)
        {
            _model.SettingsOnStart = chkSettingsOnStart.Checked;
        }

        /// <summary>
        /// Clicking a label focuses its field and puts the caret after the text.
        /// </summary>
        private void lblRadius_Click(object sender, EventArgs e)
        {
            numRadius.Focus();
            numRadius.Select(numRadius.Text.Length, 0);
        }

        /// <summary>
        /// Values outside the current range are ignored rather than clamped.
        /// </summary>
        public void UpdateRadiusWidget(decimal value)
        {
            // Setting Value raises numRadius_ValueChanged, which stores the radius in _model and
            // recomputes the factor's maximum.
            if (numRadius.Minimum <= value && value <= numRadius.Maximum)
            {
                numRadius.Value = value;
            }
        }

        private void numRadius_ValueChanged(object sender, EventArgs e)
        {
            // The model is updated before the limit, so it holds the new radius even if the factor
            // is then clamped.
            _model.Radius = (int)numRadius.Value;
            Rectangle screen = GetSmallestScreenRect();
            int side = Math.Min(screen.Width, screen.Height);
            // Keeps the magnified lens inside the smallest screen: the maximum factor is side / (2
            // × radius), rounded down to one decimal, so the radius limit it sets in turn is not
            // below this radius. With a 1920×1080 screen (side 1080) and radius 75, that is
            // 1080 / 150 = 7.2. If the new maximum is below the current value, NumericUpDown
            // clamps the value, which raises numMagnification_ValueChanged in turn.
            numMagnification.Maximum = Math.Floor(side / (numRadius.Value * 2m) * 10m) / 10m;
        }

        private void lblMagnification_Click(object sender, EventArgs e)
        {
            numMagnification.Focus();
            numMagnification.Select(numMagnification.Text.Length, 0);
        }

        private void numMagnification_ValueChanged(object sender, EventArgs e)
        {
            _model.Magnification = (double)numMagnification.Value;
            Rectangle screen = GetSmallestScreenRect();
            int side = Math.Min(screen.Width, screen.Height);
            // This is the inverse limit: the radius maximum is floor(side / (2 × factor)). With
            // side 1080 and factor 3.0, that is floor(180) = 180 pixels.
            numRadius.Maximum = Math.Floor(side / (numMagnification.Value * 2m));
        }

        private void numRadius_UpDownButtonClick(object sender, UpDownClickEventArgs e)
        {
            // An Up click that leaves the value unchanged means the limit set by the magnification
            // factor was reached.
            if (e.ButtonID == UpDownButton.Up && e.ValueBefore == e.ValueAfter)
            {
                // For example, on a 1080-pixel side with factor 3.0, the radius stops at 180, and
                // one more Up click shows this balloon.
                ttRadMag.ToolTipTitle = "Maximum Radius Reached";
                string msg = "You have reached the maximum radius given the current magnification factor.\nTo permit a greater radius, decrease the magnification factor.";
                ttRadMag.Show(msg, numRadius, DefaultBalloonDuration);
            }
        }

        private void numMagnification_UpDownButtonClick(object sender, UpDownClickEventArgs e)
        {
            // An Up click that leaves the value unchanged means the limit set by the radius was
            // reached.
            if (e.ButtonID == UpDownButton.Up && e.ValueBefore == e.ValueAfter)
            {
                // For example, on a 1080-pixel side with radius 75, the factor stops at 7.2, and
                // one more Up click shows this balloon.
                ttRadMag.ToolTipTitle = "Maximum Magnification Reached";
                string msg = "You have reached the maximum magnification factor given the current radius.\nTo permit a greater magnification factor, decrease the radius.";
                ttRadMag.Show(msg, numMagnification, DefaultBalloonDuration);
            }
        }

        private void lblDragBorder_Click(object sender, EventArgs e)
        {
            numDragBorder.Focus();
            numDragBorder.Select(numDragBorder.Text.Length, 0);
        }

        private void numDragBorder_ValueChanged(object sender, EventArgs e)
        {
            _model.DragBorderPct = (double)numDragBorder.Value;
        }

        private void lblClickThruTime_Click(object sender, EventArgs e)
        {
            numClickThruTime.Focus();
            numClickThruTime.Select(numClickThruTime.Text.Length, 0);
        }

        private void numClickThruTime_ValueChanged(object sender, EventArgs e)
        {
            _model.ClickThruTime = (int)numClickThruTime.Value;
        }

        private void lblTransparency_Click(object sender, EventArgs e)
        {
            numTransparency.Focus();
            numTransparency.Select(numTransparency.Text.Length, 0);
        }

        private void numTransparency_ValueChanged(object sender, EventArgs e)
        {
            _model.Transparency = (double)numTransparency.Value;
        }

        private void lblColor_Click(object sender, EventArgs e)
        {
            // Clicking the label opens the colour dialog, just as the button does.
            cmdColor.Focus();
            // The label's own sender and arguments are passed through, and cmdColor_Click uses
            // neither.
            cmdColor_Click(sender, e);
        }

        /// <summary>
        /// This paints "Click" centred over the flat colour button with GDI calls, choosing a text
        /// colour that stands apart from the button colour.
        /// </summary>
        private void cmdColor_Paint(object sender, PaintEventArgs e)
        {
            // The text rectangle spans the whole button, from (0, 0) to its width and height, for
            // DrawText to centre in.
            Win32.RECT rect = Win32.RECT.Empty;
            rect.right = cmdColor.Width;
            rect.bottom = cmdColor.Height;
            StringBuilder text = new StringBuilder("Click");
            // ToHfont creates a new GDI font that the caller owns, which is why it is deleted
            // below.
            IntPtr hFont = cmdColor.Font.ToHfont();
            // Between GetHdc and ReleaseHdc, the Graphics object itself must not be drawn with, so
            // all drawing here goes through the HDC.
            IntPtr hdc = e.Graphics.GetHdc();
            int oldBkMode = Win32.SetBkMode(hdc, TRANSPARENT);
            IntPtr oldFont = Win32.SelectObject(hdc, hFont);
            uint textColor;
            // The default DodgerBlue is RGB(30, 144, 255), and its inverse would be RGB(225, 111,
            // 0), so it gets white text instead. Colours are compared by ARGB value, so a
            // DodgerBlue picked in the dialog matches too.
            if (cmdColor.BackColor.ToArgb() == Color.DodgerBlue.ToArgb())
            {
                textColor = (uint)ColorTranslator.ToWin32(Color.White);
            }
            else
            {
                // Any other colour gets its RGB inverse for contrast. For example, a background of
                // RGB(200, 200, 200) is COLORREF 0xC8C8C8; XOR 0xFFFFFF gives 0x373737, which is
                // RGB(55, 55, 55).
                textColor = (uint)(ColorTranslator.ToWin32(cmdColor.BackColor) ^ 0xFFFFFF);
            }
            uint oldTextColor = Win32.SetTextColor(hdc, textColor);
            // A length of -1 makes DrawText measure the null-terminated text itself.
            Win32.DrawText(hdc, text, -1, ref rect, DT_CENTER_VCENTER_SINGLELINE_NOCLIP);
            Win32.SetTextColor(hdc, oldTextColor);
            // The old font is selected back before the HFONT made by ToHfont is deleted, because a
            // font still selected into a DC must not be deleted. The HDC is released last so the
            // Graphics object can be used again.
            Win32.SelectObject(hdc, oldFont);
            Win32.DeleteObject(hFont);
            Win32.SetBkMode(hdc, oldBkMode);
            e.Graphics.ReleaseHdc(hdc);
        }

        private void cmdColor_Click(object sender, EventArgs e)
        {
            // Only one colour dialog runs at a time.
            if (_colorThread == null || !_colorThread.IsAlive)
            {
                _colorThread = new Thread(new ThreadStart(RunColorDialog));
                _colorThread.Name = "Color Dialog Thread";
                _colorThread.SetApartmentState(ApartmentState.STA);
                _colorThread.Priority = ThreadPriority.AboveNormal;
                _colorThread.IsBackground = true;
                _colorThread.Start();
            }
        }

        private void RunColorDialog()
        {
            ColorDialog dlg = new ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.FullOpen = true;
            dlg.AnyColor = true;
            // The dialog opens on the current button colour, with the custom-colour panel already
            // expanded.
            dlg.Color = cmdColor.BackColor;
            dlg.SolidColorOnly = false;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The colour is set on the UI thread, and BackColorChanged then copies it into the
                // model.
                cmdColor.Invoke(new MethodInvoker(() =>
                {
                    cmdColor.BackColor = dlg.Color;
                    Activate();
                }));
                return;
            }
            if (result == DialogResult.Cancel)
            {
                // Cancel only re-activates the form, and the button colour is left as it was.
                BeginInvoke(new MethodInvoker(() => Activate()));
            }
        }

        private void cmdColor_BackColorChanged(object sender, EventArgs e)
        {
            // Every BackColor change reaches the model here, whether it comes from the dialog,
            // Restore Defaults or LoadModelValues.
            _model.Color = cmdColor.BackColor;
        }

        private void lblCrosshairs_Click(object sender, EventArgs e)
        {
            cboCrosshairs.Focus();
        }

        private void cboCrosshairs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list order (Black, White, Invert) must match CrosshairsStyle's values, because
            // the index is cast directly to it.
            _model.Crosshairs = (MainModel.CrosshairsStyle)cboCrosshairs.SelectedIndex;
        }

        private void lblWhenMagnifying_Click(object sender, EventArgs e)
        {
            chkBringToTopOnMagnify.Focus();
        }

        private void chkBringToTopOnMagnify_CheckedChanged(object sender, EventArgs e)
        {
            _model.BringToTopOnMagnify = chkBringToTopOnMagnify.Checked;
        }

        private void chkSpeed_CheckedChanged(object sender, EventArgs e)
        {
            // The slider is usable only while its checkbox is checked.
            trkSpeed.Enabled = chkSpeed.Checked;
            // A gain of -1 means no separate speed inside the lens. The slider's own range is 1 to
            // 20.
            _model.MagnifiedGain = chkSpeed.Checked ? trkSpeed.Value : -1;
        }

        private void trkSpeed_Scroll(object sender, EventArgs e)
        {
            // Scroll comes only from the user moving the slider, and a disabled slider can't be
            // moved. So this runs only with chkSpeed checked and never overwrites the -1.
            _model.MagnifiedGain = trkSpeed.Value;
        }

        private void cmdDefaults_Click(object sender, EventArgs e)
        {
            // This resets only the cursor options; startup options and shortcuts are left as they
            // are. The cursor is hidden around the confirmation box.
            CursorForm.CursorMode mode = _cursor.Mode;
            if (mode != CursorForm.CursorMode.Off)
            {
                ToggleCursor();
            }
            Activate();
            if (MessageBox.Show(this, "Restoring the default cursor options will replace your existing settings. Are you sure you want to restore defaults? (If you wish, you can first save your current settings by using File > Save...)", "Restore Defaults?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Text = "Pointing Magnifier 3 - Settings";
                // A newly constructed MainModel supplies the default values used here.
                MainModel defaults = new MainModel();
                // Both maxima go back to their defaults first, so the default radius and factor
                // aren't clamped by the limits the current values imposed on each other.
                numRadius.Maximum = DefaultMaxRadius;
                numMagnification.Maximum = DefaultMaxMagnification;
                // When the radius changes, numRadius_ValueChanged recomputes the factor's maximum
                // from the default radius before the factor is pinned on the next line. PinValue
                // keeps each value within the control's range before it is assigned.
                numRadius.Value = (decimal)GeotrigEx.PinValue(defaults.Radius, (double)numRadius.Minimum, (double)numRadius.Maximum);
                numMagnification.Value = (decimal)GeotrigEx.PinValue(defaults.Magnification, (double)numMagnification.Minimum, (double)numMagnification.Maximum);
                numDragBorder.Value = (decimal)defaults.DragBorderPct;
                numClickThruTime.Value = defaults.ClickThruTime;
                numTransparency.Value = (decimal)defaults.Transparency;
                cmdColor.BackColor = defaults.Color;
                cboCrosshairs.SelectedIndex = (int)defaults.Crosshairs;
                chkBringToTopOnMagnify.Checked = defaults.BringToTopOnMagnify;
                trkSpeed.Value = defaults.MagnifiedGain != -1 ? defaults.MagnifiedGain : (int)ControlPanelEx.MouseGain;
                chkSpeed.Checked = defaults.MagnifiedGain != -1;
                // Enabled is set directly as well, because CheckedChanged doesn't fire when the
                // box keeps its state.
                trkSpeed.Enabled = chkSpeed.Checked;
            }
            if (mode != CursorForm.CursorMode.Off)
            {
                // Only a cursor that was showing before the prompt is turned back on.
                ToggleCursor();
                Activate();
            }
        }

        private void chkEscape_CheckedChanged(object sender, EventArgs e)
        {
            _model.EscToLeave = chkEscape.Checked;
        }

        private void chkArrows_CheckedChanged(object sender, EventArgs e)
        {
            // The distance box is usable only while arrows are on.
            numArrows.Enabled = chkArrows.Checked;
            // This uses the same sign rule as LoadModelValues: positive when arrows are on,
            // negative when off, magnitude the distance.
            _model.ArrowNudge = (int)(chkArrows.Checked ? numArrows.Value : -numArrows.Value);
            // Turning arrows on moves focus into the distance box, with the caret after its text.
            if (numArrows.Enabled)
            {
                numArrows.Focus();
                numArrows.Select(numArrows.Text.Length, 0);
            }
        }

        private void lblArrows_Click(object sender, EventArgs e)
        {
            // Clicking the label flips the checkbox, which runs chkArrows_CheckedChanged.
            chkArrows.Checked = !chkArrows.Checked;
        }

        private void numArrows_ValueChanged(object sender, EventArgs e)
        {
            // Only a positive ArrowNudge, meaning arrows are on, takes the new distance.
            if (chkArrows.Checked && _model.ArrowNudge > 0)
            {
                _model.ArrowNudge = (int)numArrows.Value;
            }
        }

        private void chkCursor_CheckedChanged(object sender, EventArgs e)
        {
            keyCursor.Enabled = chkCursor.Checked;
            // Keys.None in the model means the shortcut is off. LoadModelValues derives each
            // checkbox from that.
            _model.CursorKeys = chkCursor.Checked ? keyCursor.Shortcut : Keys.None;
            if (_model.CursorKeys != Keys.None && keyCursor.HasBaseKey)
            {
                // The button text includes the shortcut, through keyCursor's string form, only
                // when the shortcut is on and has a base key.
                cmdCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? string.Format("Show Circular &Cursor ({0})", keyCursor) : string.Format("Hide Circular &Cursor ({0})", keyCursor);
            }
            else
            {
                cmdCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? "Show Circular &Cursor" : "Hide Circular &Cursor";
            }
            WarnIfDuplicateShortcuts(keyCursor);
        }

        /// <summary>
        /// This applies the same button-text rule as chkCursor_CheckedChanged, using the newly
        /// picked keys.
        /// </summary>
        private void keyCursor_ShortcutChanged(object sender, Keys e)
        {
            _model.CursorKeys = e;
            if (_model.CursorKeys != Keys.None && keyCursor.HasBaseKey)
            {
                cmdCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? string.Format("Show Circular &Cursor ({0})", keyCursor) : string.Format("Hide Circular &Cursor ({0})", keyCursor);
            }
            else
            {
                cmdCursor.Text = _cursor.Mode == CursorForm.CursorMode.Off ? "Show Circular &Cursor" : "Hide Circular &Cursor";
            }
            WarnIfDuplicateShortcuts(keyCursor);
        }

        private void chkMagnify_CheckedChanged(object sender, EventArgs e)
        {
            keyMagnify.Enabled = chkMagnify.Checked;
            // As with the cursor shortcut, the model holds Keys.None while this box is unchecked.
            _model.MagnifyKeys = chkMagnify.Checked ? keyMagnify.Shortcut : Keys.None;
            WarnIfDuplicateShortcuts(keyMagnify);
        }

        private void keyMagnify_ShortcutChanged(object sender, Keys e)
        {
            // ShortcutChanged passes the new keys, which are stored as they come.
            _model.MagnifyKeys = e;
            WarnIfDuplicateShortcuts(keyMagnify);
        }

        private void chkSuppress_CheckedChanged(object sender, EventArgs e)
        {
            keySuppress.Enabled = chkSuppress.Checked;
            _model.SuppressKeys = chkSuppress.Checked ? keySuppress.Shortcut : Keys.None;
            WarnIfDuplicateShortcuts(keySuppress);
        }

        private void keySuppress_ShortcutChanged(object sender, Keys e)
        {
            _model.SuppressKeys = e;
            WarnIfDuplicateShortcuts(keySuppress);
        }

        private void chkSettings_CheckedChanged(object sender, EventArgs e)
        {
            keySettings.Enabled = chkSettings.Checked;
            _model.SettingsKeys = chkSettings.Checked ? keySettings.Shortcut : Keys.None;
            WarnIfDuplicateShortcuts(keySettings);
        }

        private void keySettings_ShortcutChanged(object sender, Keys e)
        {
            _model.SettingsKeys = e;
            WarnIfDuplicateShortcuts(keySettings);
        }

        private void cmdCursor_Click(object sender, EventArgs e)
        {
            ToggleCursor();
        }

        private void cmdHide_Click(object sender, EventArgs e)
        {
            // This uses the same hide path as the File menu's Hide Window item.
            Win32.PostMessage(Handle, WM_SYSCOMMAND, SC_CLOSE, 0);
        }

        private void cmdExit_Click(object sender, EventArgs e)
        {
            // Exiting goes through Close, the same as both Exit menu items.
            Close();
        }

        /// <summary>
        /// This copies model's settings into the controls, and the control handlers then write them
        /// into _model. Load passes _model itself, while opening a file passes a separate instance.
        /// </summary>
        private void LoadModelValues(MainModel model)
        {
            // A control that already shows the loaded value raises no event. Where its handler has
            // kept _model equal to that control, nothing is lost, and the gain, arrow and
            // cursor-shortcut values are written directly further down.
            chkCursorOnStart.Checked = model.CursorOnStart;
            chkSettingsOnStart.Checked = model.SettingsOnStart;
            // Both maxima go back to their defaults first, so pinning isn't bounded by limits left
            // over from the previous radius and factor. The radius is pinned first, and the
            // factor's maximum is then derived from it, so the two loaded values agree.
            numRadius.Maximum = DefaultMaxRadius;
            numMagnification.Maximum = DefaultMaxMagnification;
            model.Radius = (int)GeotrigEx.PinValue(model.Radius, (double)numRadius.Minimum, (double)numRadius.Maximum);
            // Setting a control's value raises its ValueChanged handler, which copies the value
            // into _model. That is how a loaded file, not just the controls, replaces the current
            // settings.
            numRadius.Value = model.Radius;
            Rectangle screen = GetSmallestScreenRect();
            int side = Math.Min(screen.Width, screen.Height);
            // This is the same limit numRadius_ValueChanged sets, computed again because that
            // handler doesn't run when the radius is unchanged. With a 1080 side and radius 40:
            // floor(1080 / 80 × 10) / 10 = 13.5.
            numMagnification.Maximum = Math.Floor(side / (model.Radius * 2m) * 10m) / 10m;
            model.Magnification = GeotrigEx.PinValue(model.Magnification, (double)numMagnification.Minimum, (double)numMagnification.Maximum);
            // When the factor changes, numMagnification_ValueChanged caps the radius. With factor
            // 3.0 on a 1080 side that cap is 180, which is no lower than any radius for which 3.0
            // was allowed.
            numMagnification.Value = (decimal)model.Magnification;
            numDragBorder.Value = (decimal)model.DragBorderPct;
            numClickThruTime.Value = model.ClickThruTime;
            numTransparency.Value = (decimal)model.Transparency;
            cmdColor.BackColor = model.Color;
            // The stored style's number becomes the list index, the reverse of
            // cboCrosshairs_SelectedIndexChanged.
            cboCrosshairs.SelectedIndex = (int)model.Crosshairs;
            chkBringToTopOnMagnify.Checked = model.BringToTopOnMagnify;
            // When the gain is -1, the slider shows the system mouse speed but stays disabled.
            trkSpeed.Value = model.MagnifiedGain != -1 ? model.MagnifiedGain : (int)ControlPanelEx.MouseGain;
            chkSpeed.Checked = model.MagnifiedGain != -1;
            // Setting the slider in code raises no Scroll, and an unchanged checkbox raises no
            // CheckedChanged, so the handler is called directly to bring the gain into _model.
            chkSpeed_CheckedChanged(this, EventArgs.Empty);
            chkEscape.Checked = model.EscToLeave;
            // ArrowNudge keeps the distance in its magnitude and the on/off state in its sign. For
            // example, 50 means arrows nudge by 50 pixels, and -50 means arrows are off with 50
            // remembered.
            numArrows.Value = Math.Abs(model.ArrowNudge);
            chkArrows.Checked = model.ArrowNudge > 0;
            numArrows.Enabled = chkArrows.Checked;
            // Neither handler stores the distance while arrows stay off, so it is stored here.
            _model.ArrowNudge = (int)(chkArrows.Checked ? numArrows.Value : -numArrows.Value);
            // The picker is set before its checkbox, so the checkbox handler reads the loaded keys
            // from it.
            keyCursor.Shortcut = model.CursorKeys;
            chkCursor.Checked = model.CursorKeys != Keys.None;
            keyCursor.Enabled = chkCursor.Checked;
            // CheckedChanged isn't raised when Checked is set to the value it already has. The
            // handler is called directly so _model.CursorKeys and the cursor button's text are
            // refreshed either way.
            chkCursor_CheckedChanged(this, EventArgs.Empty);
            keyMagnify.Shortcut = model.MagnifyKeys;
            chkMagnify.Checked = model.MagnifyKeys != Keys.None;
            // Each picker is enabled only while its shortcut is on.
            keyMagnify.Enabled = chkMagnify.Checked;
            keySuppress.Shortcut = model.SuppressKeys;
            chkSuppress.Checked = model.SuppressKeys != Keys.None;
            keySuppress.Enabled = chkSuppress.Checked;
            keySettings.Shortcut = model.SettingsKeys;
            chkSettings.Checked = model.SettingsKeys != Keys.None;
            keySettings.Enabled = chkSettings.Checked;
        }

        private void ToggleCursor()
        {
            // Any mode other than Off, plain or lens, counts as showing, so this turns a lens
            // straight off.
            if (_cursor.Mode != CursorForm.CursorMode.Off)
            {
                _cursor.TurnOff();
                // The tray menu text is updated here only while the menu is open; otherwise
                // sysMenu_Opening sets it the next time it opens.
                cmdCursor.Text = _model.CursorKeys != Keys.None ? string.Format("Show Circular &Cursor ({0})", keyCursor) : "Show Circular &Cursor";
                if (sysMenu.Visible)
                {
                    sysCursor.Text = "Show &Cursor";
                }
            }
            else
            {
                _cursor.TurnOn();
                // The button now offers hiding, with the shortcut appended whenever the model
                // holds one.
                cmdCursor.Text = _model.CursorKeys != Keys.None ? string.Format("Hide Circular &Cursor ({0})", keyCursor) : "Hide Circular &Cursor";
                if (sysMenu.Visible)
                {
                    sysCursor.Text = "Hide &Cursor";
                }
            }
        }

        private void ToggleMagnify()
        {
            // From Off, the cursor is turned on first. If that leaves it in On mode, it is
            // magnified in the same call, so one keypress goes straight to a lens.
            if (_cursor.Mode == CursorForm.CursorMode.Off)
            {
                // This turn-on goes through ToggleCursor, so the button and tray text update as
                // for any other turn-on.
                ToggleCursor();
            }
            if (_cursor.Mode == CursorForm.CursorMode.On)
            {
                _cursor.Magnify();
                return;
            }
            if (_cursor.Mode == CursorForm.CursorMode.Lens)
            {
                _cursor.Demagnify(true);
            }
        }

        private void ShowSettingsWindow()
        {
            if (!Visible)
            {
                Show();
            }
            if (WindowState != FormWindowState.Normal)
            {
                WindowState = FormWindowState.Normal;
            }
            Activate();
            BringToFront();
            // Setting TopMost and clearing it again raises the window above other applications'
            // windows without leaving it always on top.
            TopMost = true;
            TopMost = false;
        }

        /// <summary>
        /// This picks the screen with the smallest area, so size limits based on it hold on every
        /// monitor. Ties go to the first screen listed. Screen.AllScreens always has at least one
        /// entry.
        /// </summary>
        private Rectangle GetSmallestScreenRect()
        {
            // The value -1 marks that no screen has been taken yet, so the first screen is always
            // taken.
            int smallest = -1;
            long smallestArea = 0L;
            Screen[] screens = Screen.AllScreens;
            for (int i = 0; i < screens.Length; i++)
            {
                long area = screens[i].Bounds.Width * screens[i].Bounds.Height;
                if (smallest == -1 || area < smallestArea)
                {
                    smallest = i;
                    smallestArea = area;
                }
            }
            // With a 1920×1080 screen (area 2,073,600) and a 1280×1024 one (area 1,310,720), the
            // second is returned, and the callers use its shorter side of 1024.
            return screens[smallest].Bounds;
        }

        /// <summary>
        /// Only the first clash found is reported, and only when the changed shortcut is enabled
        /// and has a base key. A disabled shortcut is Keys.None in the model, so it never matches
        /// an enabled one.
        /// </summary>
        private void WarnIfDuplicateShortcuts(KeyShortcut changed)
        {
            string format = "The key shortcuts for [{0}] and [{1}] are identical. Shortcuts might not function correctly unless they are different.";
            string cursorAction = "showing or hiding the circular cursor";
            string magnifyAction = "magnifying or demagnifying the lens";
            string suppressAction = "supressing the cursor or lens";
            string settingsAction = "showing the settings window";
            // The changed picker is compared with the other three in a fixed order; for the cursor
            // shortcut that is magnify, suppress, then settings. For example, if the cursor keys
            // equal both the magnify and settings keys, only the magnify clash is reported.
            if (changed == keyCursor)
            {
                if (keyCursor.HasBaseKey && _model.CursorKeys != Keys.None)
                {
                    if (_model.CursorKeys == _model.MagnifyKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, cursorAction, magnifyAction));
                        return;
                    }
                    if (_model.CursorKeys == _model.SuppressKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, cursorAction, suppressAction));
                        return;
                    }
                    if (_model.CursorKeys == _model.SettingsKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, cursorAction, settingsAction));
                    }
                }
            }
            else if (changed == keyMagnify)
            {
                // The magnify shortcut is compared with cursor, suppress, then settings.
                if (keyMagnify.HasBaseKey && _model.MagnifyKeys != Keys.None)
                {
                    if (_model.MagnifyKeys == _model.CursorKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, magnifyAction, cursorAction));
                        return;
                    }
                    if (_model.MagnifyKeys == _model.SuppressKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, magnifyAction, suppressAction));
                        return;
                    }
                    if (_model.MagnifyKeys == _model.SettingsKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, magnifyAction, settingsAction));
                    }
                }
            }
            else if (changed == keySuppress)
            {
                // The suppress shortcut is compared with cursor, magnify, then settings.
                if (keySuppress.HasBaseKey && _model.SuppressKeys != Keys.None)
                {
                    if (_model.SuppressKeys == _model.CursorKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, suppressAction, cursorAction));
                        return;
                    }
                    if (_model.SuppressKeys == _model.MagnifyKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, suppressAction, magnifyAction));
                        return;
                    }
                    if (_model.SuppressKeys == _model.SettingsKeys)
                    {
                        WarnIfDuplicateHelper(string.Format(format, suppressAction, settingsAction));
                    }
                }
            }
            else if (changed == keySettings && keySettings.HasBaseKey && _model.SettingsKeys != Keys.None)
            {
                // The settings shortcut is compared with cursor, magnify, then suppress.
                if (_model.SettingsKeys == _model.CursorKeys)
                {
                    WarnIfDuplicateHelper(string.Format(format, settingsAction, cursorAction));
                    return;
                }
                if (_model.SettingsKeys == _model.MagnifyKeys)
                {
                    WarnIfDuplicateHelper(string.Format(format, settingsAction, magnifyAction));
                    return;
                }
                if (_model.SettingsKeys == _model.SuppressKeys)
                {
                    WarnIfDuplicateHelper(string.Format(format, settingsAction, suppressAction));
                }
            }
        }

        private void WarnIfDuplicateHelper(string msg)
        {
            // The cursor is hidden while the warning is shown and turned back on afterwards.
            CursorForm.CursorMode mode = CursorForm.CursorMode.Off;
            // The saved mode stays Off unless the cursor was showing, so a cursor that was off is
            // not turned on by the warning.
            if (_cursor.Mode != CursorForm.CursorMode.Off)
            {
                mode = _cursor.Mode;
                ToggleCursor();
            }
            // The box is owned by this form, so it stays in front of the settings window.
            MessageBox.Show(this, msg, "Same Shortcuts", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            if (mode != CursorForm.CursorMode.Off)
            {
                ToggleCursor();
            }
        }

        /// <summary>
        /// Only the container's components are disposed here; the cursor window is closed in
        /// FormClosed.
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
        /// Designer code. A decimal built from { n, 0, 0, 65536 } has scale 1 and one built with
        /// 131072 has scale 2. So the magnification minimum is 1.1, the drag border runs 0.05 to
        /// 0.35, and transparency runs 0.10 to 0.90 with a start of 0.5.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.sysIcon = new NotifyIcon(this.components);
            this.sysMenu = new ContextMenuStrip(this.components);
            this.sysCursor = new ToolStripMenuItem();
            this.sysSettings = new ToolStripMenuItem();
            this.mniSep02 = new ToolStripSeparator();
            this.sysExit = new ToolStripMenuItem();
            this.chkBringToTopOnMagnify = new CheckBox();
            this.lblCrosshairs = new Label();
            this.cmdColor = new Button();
            this.lblColor = new Label();
            this.lblTransparency = new Label();
            this.chkSpeed = new CheckBox();
            this.lblDragBorder = new Label();
            this.lblMagnification = new Label();
            this.cmdDefaults = new Button();
            this.lblRadius = new Label();
            this.chkSuppress = new CheckBox();
            this.chkEscape = new CheckBox();
            this.chkSettings = new CheckBox();
            this.chkCursor = new CheckBox();
            this.chkMagnify = new CheckBox();
            this.chkSettingsOnStart = new CheckBox();
            this.chkCursorOnStart = new CheckBox();
            this.cmdHide = new Button();
            this.cmdExit = new Button();
            this.cmdCursor = new Button();
            this.mnuMain = new MenuStrip();
            this.mnuFile = new ToolStripMenuItem();
            this.mniCursor = new ToolStripMenuItem();
            this.mniHide = new ToolStripMenuItem();
            this.mniSep00 = new ToolStripSeparator();
            this.mniOpen = new ToolStripMenuItem();
            this.mniSave = new ToolStripMenuItem();
            this.mniSep01 = new ToolStripSeparator();
            this.mniExit = new ToolStripMenuItem();
            this.mnuHelp = new ToolStripMenuItem();
            this.mniAbout = new ToolStripMenuItem();
            this.lblVersion = new Label();
            this.lblStartup = new Label();
            this.tblStartup = new TableLayoutPanel();
            this.tblOptions = new TableLayoutPanel();
            this.numClickThruTime = new EnterEscNumericUpDown(this.components);
            this.trkSpeed = new ToolTipTrackBar(this.components);
            this.lblWhenMagnifying = new Label();
            this.lblOptions = new Label();
            this.numRadius = new EnterEscNumericUpDown(this.components);
            this.numMagnification = new EnterEscNumericUpDown(this.components);
            this.numDragBorder = new EnterEscNumericUpDown(this.components);
            this.numTransparency = new EnterEscNumericUpDown(this.components);
            this.cboCrosshairs = new ComboBox();
            this.lblClickThruTime = new Label();
            this.tblShortcuts = new TableLayoutPanel();
            this.keySuppress = new KeyShortcut();
            this.lblShortcuts = new Label();
            this.keyCursor = new KeyShortcut();
            this.keyMagnify = new KeyShortcut();
            this.keySettings = new KeyShortcut();
            this.tblMaster = new TableLayoutPanel();
            this.tblButtons = new TableLayoutPanel();
            this.ttRadMag = new ShowOnceToolTip(this.components);
            this.tblArrows = new TableLayoutPanel();
            this.chkArrows = new CheckBox();
            this.numArrows = new EnterEscNumericUpDown(this.components);
            this.sysMenu.SuspendLayout();
            this.mnuMain.SuspendLayout();
            this.tblStartup.SuspendLayout();
            this.tblOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numClickThruTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnification)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDragBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTransparency)).BeginInit();
            this.tblShortcuts.SuspendLayout();
            this.tblMaster.SuspendLayout();
            this.tblButtons.SuspendLayout();
            this.tblArrows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArrows)).BeginInit();
            this.SuspendLayout();
            // 
            // sysIcon
            // 
            this.sysIcon.Icon = ((Icon)(resources.GetObject("sysIcon.Icon")));
            this.sysIcon.Text = "Pointing Magnifier";
            this.sysIcon.Visible = true;
            this.sysIcon.MouseClick += new MouseEventHandler(this.sysIcon_MouseClick);
            // 
            // sysMenu
            // 
            this.sysMenu.Items.AddRange(new ToolStripItem[] { this.sysCursor, this.sysSettings, this.mniSep02, this.sysExit });
            this.sysMenu.Name = "sysMenu";
            this.sysMenu.Size = new Size(165, 124);
            this.sysMenu.Closing += new ToolStripDropDownClosingEventHandler(this.sysMenu_Closing);
            this.sysMenu.Opening += new CancelEventHandler(this.sysMenu_Opening);
            // 
            // sysCursor
            // 
            this.sysCursor.Image = ((Image)(resources.GetObject("sysCursor.Image")));
            this.sysCursor.ImageScaling = ToolStripItemImageScaling.None;
            this.sysCursor.Name = "sysCursor";
            this.sysCursor.Size = new Size(164, 38);
            this.sysCursor.Text = "Show &Cursor";
            this.sysCursor.MouseMove += new MouseEventHandler(this.sysCursor_MouseMove);
            this.sysCursor.MouseUp += new MouseEventHandler(this.sysCursor_MouseUp);
            this.sysCursor.Paint += new PaintEventHandler(this.sysCursor_Paint);
            // 
            // sysSettings
            // 
            this.sysSettings.Image = ((Image)(resources.GetObject("sysSettings.Image")));
            this.sysSettings.ImageScaling = ToolStripItemImageScaling.None;
            this.sysSettings.Name = "sysSettings";
            this.sysSettings.Size = new Size(164, 38);
            this.sysSettings.Text = "Show &Settings";
            this.sysSettings.Click += new EventHandler(this.sysSettings_Click);
            // 
            // mniSep02
            // 
            this.mniSep02.Name = "mniSep02";
            this.mniSep02.Size = new Size(161, 6);
            // 
            // sysExit
            // 
            this.sysExit.Name = "sysExit";
            this.sysExit.Size = new Size(164, 38);
            this.sysExit.Text = "E&xit";
            this.sysExit.Click += new EventHandler(this.sysExit_Click);
            // 
            // chkBringToTopOnMagnify
            // 
            this.chkBringToTopOnMagnify.AutoSize = true;
            this.tblOptions.SetColumnSpan(this.chkBringToTopOnMagnify, 2);
            this.chkBringToTopOnMagnify.Dock = DockStyle.Fill;
            this.chkBringToTopOnMagnify.Location = new Point(10, 318);
            this.chkBringToTopOnMagnify.Margin = new Padding(10, 3, 3, 3);
            this.chkBringToTopOnMagnify.Name = "chkBringToTopOnMagnify";
            this.chkBringToTopOnMagnify.Size = new Size(355, 27);
            this.chkBringToTopOnMagnify.TabIndex = 16;
            this.chkBringToTopOnMagnify.Text = "Bring the window beneath the lens to the top";
            this.chkBringToTopOnMagnify.UseVisualStyleBackColor = true;
            this.chkBringToTopOnMagnify.CheckedChanged += new EventHandler(this.chkBringToTopOnMagnify_CheckedChanged);
            // 
            // lblCrosshairs
            // 
            this.lblCrosshairs.AccessibleName = "";
            this.lblCrosshairs.AutoSize = true;
            this.lblCrosshairs.Dock = DockStyle.Fill;
            this.lblCrosshairs.Location = new Point(3, 234);
            this.lblCrosshairs.Margin = new Padding(3);
            this.lblCrosshairs.Name = "lblCrosshairs";
            this.lblCrosshairs.Size = new Size(214, 27);
            this.lblCrosshairs.TabIndex = 13;
            this.lblCrosshairs.Text = "Crosshairs draw style:";
            this.lblCrosshairs.Click += new EventHandler(this.lblCrosshairs_Click);
            // 
            // cmdColor
            // 
            this.cmdColor.AccessibleDescription = "A button showing the cursor color";
            this.cmdColor.AccessibleName = "Cursor Color";
            this.cmdColor.BackColor = Color.DodgerBlue;
            this.cmdColor.Dock = DockStyle.Fill;
            this.cmdColor.FlatStyle = FlatStyle.Flat;
            this.cmdColor.Location = new Point(223, 201);
            this.cmdColor.Name = "cmdColor";
            this.cmdColor.Size = new Size(142, 27);
            this.cmdColor.TabIndex = 12;
            this.cmdColor.UseVisualStyleBackColor = false;
            this.cmdColor.BackColorChanged += new EventHandler(this.cmdColor_BackColorChanged);
            this.cmdColor.Click += new EventHandler(this.cmdColor_Click);
            this.cmdColor.Paint += new PaintEventHandler(this.cmdColor_Paint);
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Dock = DockStyle.Fill;
            this.lblColor.Location = new Point(3, 201);
            this.lblColor.Margin = new Padding(3);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new Size(214, 27);
            this.lblColor.TabIndex = 11;
            this.lblColor.Text = "Cursor color...";
            this.lblColor.Click += new EventHandler(this.lblColor_Click);
            // 
            // lblTransparency
            // 
            this.lblTransparency.AutoSize = true;
            this.lblTransparency.Dock = DockStyle.Fill;
            this.lblTransparency.Location = new Point(3, 168);
            this.lblTransparency.Margin = new Padding(3);
            this.lblTransparency.Name = "lblTransparency";
            this.lblTransparency.Size = new Size(214, 27);
            this.lblTransparency.TabIndex = 9;
            this.lblTransparency.Text = "Cursor transparency (%)";
            this.lblTransparency.Click += new EventHandler(this.lblTransparency_Click);
            // 
            // chkSpeed
            // 
            this.chkSpeed.AccessibleName = "";
            this.chkSpeed.AutoSize = true;
            this.tblOptions.SetColumnSpan(this.chkSpeed, 2);
            this.chkSpeed.Dock = DockStyle.Fill;
            this.chkSpeed.Location = new Point(10, 351);
            this.chkSpeed.Margin = new Padding(10, 3, 3, 3);
            this.chkSpeed.Name = "chkSpeed";
            this.chkSpeed.Size = new Size(355, 27);
            this.chkSpeed.TabIndex = 17;
            this.chkSpeed.Text = "Set the mouse speed inside the lens:";
            this.chkSpeed.UseVisualStyleBackColor = true;
            this.chkSpeed.CheckedChanged += new EventHandler(this.chkSpeed_CheckedChanged);
            // 
            // lblDragBorder
            // 
            this.lblDragBorder.AutoSize = true;
            this.lblDragBorder.Dock = DockStyle.Fill;
            this.lblDragBorder.Location = new Point(3, 102);
            this.lblDragBorder.Margin = new Padding(3);
            this.lblDragBorder.Name = "lblDragBorder";
            this.lblDragBorder.Size = new Size(214, 27);
            this.lblDragBorder.TabIndex = 5;
            this.lblDragBorder.Text = "Lens drag-border size (%)";
            this.lblDragBorder.Click += new EventHandler(this.lblDragBorder_Click);
            // 
            // lblMagnification
            // 
            this.lblMagnification.AutoSize = true;
            this.lblMagnification.Dock = DockStyle.Fill;
            this.lblMagnification.Location = new Point(3, 69);
            this.lblMagnification.Margin = new Padding(3);
            this.lblMagnification.Name = "lblMagnification";
            this.lblMagnification.Size = new Size(214, 27);
            this.lblMagnification.TabIndex = 3;
            this.lblMagnification.Text = "Lens magnification factor";
            this.lblMagnification.Click += new EventHandler(this.lblMagnification_Click);
            // 
            // cmdDefaults
            // 
            this.cmdDefaults.AccessibleName = "";
            this.cmdDefaults.Dock = DockStyle.Fill;
            this.cmdDefaults.Location = new Point(223, 417);
            this.cmdDefaults.Name = "cmdDefaults";
            this.cmdDefaults.Size = new Size(142, 30);
            this.cmdDefaults.TabIndex = 19;
            this.cmdDefaults.Text = "Restore Defaults";
            this.cmdDefaults.UseVisualStyleBackColor = true;
            this.cmdDefaults.Click += new EventHandler(this.cmdDefaults_Click);
            // 
            // lblRadius
            // 
            this.lblRadius.AutoSize = true;
            this.lblRadius.Dock = DockStyle.Fill;
            this.lblRadius.Location = new Point(3, 36);
            this.lblRadius.Margin = new Padding(3);
            this.lblRadius.Name = "lblRadius";
            this.lblRadius.Size = new Size(214, 27);
            this.lblRadius.TabIndex = 1;
            this.lblRadius.Text = "Cursor radius (pixels)";
            this.lblRadius.Click += new EventHandler(this.lblRadius_Click);
            // 
            // chkSuppress
            // 
            this.chkSuppress.AccessibleName = "";
            this.chkSuppress.AutoSize = true;
            this.chkSuppress.Checked = true;
            this.chkSuppress.CheckState = CheckState.Checked;
            this.chkSuppress.Dock = DockStyle.Fill;
            this.chkSuppress.Location = new Point(10, 324);
            this.chkSuppress.Margin = new Padding(10, 3, 3, 3);
            this.chkSuppress.Name = "chkSuppress";
            this.chkSuppress.Size = new Size(355, 25);
            this.chkSuppress.TabIndex = 7;
            this.chkSuppress.Text = "Suppress the cursor or lens while held:";
            this.chkSuppress.UseVisualStyleBackColor = true;
            this.chkSuppress.CheckedChanged += new EventHandler(this.chkSuppress_CheckedChanged);
            // 
            // chkEscape
            // 
            this.chkEscape.AccessibleName = "";
            this.chkEscape.AutoSize = true;
            this.chkEscape.Checked = true;
            this.chkEscape.CheckState = CheckState.Checked;
            this.chkEscape.Dock = DockStyle.Fill;
            this.chkEscape.Location = new Point(10, 34);
            this.chkEscape.Margin = new Padding(10, 3, 3, 3);
            this.chkEscape.Name = "chkEscape";
            this.chkEscape.Size = new Size(355, 25);
            this.chkEscape.TabIndex = 1;
            this.chkEscape.Text = "Escape exits the current cursor mode";
            this.chkEscape.UseVisualStyleBackColor = true;
            this.chkEscape.CheckedChanged += new EventHandler(this.chkEscape_CheckedChanged);
            // 
            // chkSettings
            // 
            this.chkSettings.AccessibleName = "";
            this.chkSettings.AutoSize = true;
            this.chkSettings.Checked = true;
            this.chkSettings.CheckState = CheckState.Checked;
            this.chkSettings.Dock = DockStyle.Fill;
            this.chkSettings.Location = new Point(10, 435);
            this.chkSettings.Margin = new Padding(10, 3, 3, 3);
            this.chkSettings.Name = "chkSettings";
            this.chkSettings.Size = new Size(355, 25);
            this.chkSettings.TabIndex = 9;
            this.chkSettings.Text = "Show this settings window:";
            this.chkSettings.UseVisualStyleBackColor = true;
            this.chkSettings.CheckedChanged += new EventHandler(this.chkSettings_CheckedChanged);
            // 
            // chkCursor
            // 
            this.chkCursor.AccessibleName = "";
            this.chkCursor.AutoSize = true;
            this.chkCursor.Checked = true;
            this.chkCursor.CheckState = CheckState.Checked;
            this.chkCursor.Dock = DockStyle.Fill;
            this.chkCursor.Location = new Point(10, 102);
            this.chkCursor.Margin = new Padding(10, 3, 3, 3);
            this.chkCursor.Name = "chkCursor";
            this.chkCursor.Size = new Size(355, 25);
            this.chkCursor.TabIndex = 3;
            this.chkCursor.Text = "Show or hide the circular cursor:";
            this.chkCursor.UseVisualStyleBackColor = true;
            this.chkCursor.CheckedChanged += new EventHandler(this.chkCursor_CheckedChanged);
            // 
            // chkMagnify
            // 
            this.chkMagnify.AccessibleName = "";
            this.chkMagnify.AutoSize = true;
            this.chkMagnify.Checked = true;
            this.chkMagnify.CheckState = CheckState.Checked;
            this.chkMagnify.Dock = DockStyle.Fill;
            this.chkMagnify.Location = new Point(10, 213);
            this.chkMagnify.Margin = new Padding(10, 3, 3, 3);
            this.chkMagnify.Name = "chkMagnify";
            this.chkMagnify.Size = new Size(355, 25);
            this.chkMagnify.TabIndex = 5;
            this.chkMagnify.Text = "Magnify or demagnify the lens:";
            this.chkMagnify.UseVisualStyleBackColor = true;
            this.chkMagnify.CheckedChanged += new EventHandler(this.chkMagnify_CheckedChanged);
            // 
            // chkSettingsOnStart
            // 
            this.chkSettingsOnStart.AccessibleName = "";
            this.chkSettingsOnStart.AutoSize = true;
            this.chkSettingsOnStart.Checked = true;
            this.chkSettingsOnStart.CheckState = CheckState.Checked;
            this.chkSettingsOnStart.Dock = DockStyle.Fill;
            this.chkSettingsOnStart.Location = new Point(10, 65);
            this.chkSettingsOnStart.Margin = new Padding(10, 3, 3, 3);
            this.chkSettingsOnStart.Name = "chkSettingsOnStart";
            this.chkSettingsOnStart.Size = new Size(355, 25);
            this.chkSettingsOnStart.TabIndex = 2;
            this.chkSettingsOnStart.Text = "Show this configuration window";
            this.chkSettingsOnStart.UseVisualStyleBackColor = true;
            this.chkSettingsOnStart.CheckedChanged += new EventHandler(this.chkSettingsOnStart_CheckedChanged);
            // 
            // chkCursorOnStart
            // 
            this.chkCursorOnStart.AccessibleDescription = "";
            this.chkCursorOnStart.AccessibleName = "";
            this.chkCursorOnStart.AutoSize = true;
            this.chkCursorOnStart.Checked = true;
            this.chkCursorOnStart.CheckState = CheckState.Checked;
            this.chkCursorOnStart.Dock = DockStyle.Fill;
            this.chkCursorOnStart.Location = new Point(10, 34);
            this.chkCursorOnStart.Margin = new Padding(10, 3, 3, 3);
            this.chkCursorOnStart.Name = "chkCursorOnStart";
            this.chkCursorOnStart.Size = new Size(355, 25);
            this.chkCursorOnStart.TabIndex = 1;
            this.chkCursorOnStart.Text = "Show the circular cursor";
            this.chkCursorOnStart.UseVisualStyleBackColor = true;
            this.chkCursorOnStart.CheckedChanged += new EventHandler(this.chkCursorOnStart_CheckedChanged);
            // 
            // cmdHide
            // 
            this.cmdHide.AccessibleName = "";
            this.cmdHide.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cmdHide.Location = new Point(378, 15);
            this.cmdHide.Margin = new Padding(4, 5, 4, 5);
            this.cmdHide.Name = "cmdHide";
            this.cmdHide.Size = new Size(179, 80);
            this.cmdHide.TabIndex = 1;
            this.cmdHide.Text = "Hide &Window";
            this.cmdHide.UseVisualStyleBackColor = true;
            this.cmdHide.Click += new EventHandler(this.cmdHide_Click);
            // 
            // cmdExit
            // 
            this.cmdExit.AccessibleName = "";
            this.cmdExit.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cmdExit.Location = new Point(565, 15);
            this.cmdExit.Margin = new Padding(4, 5, 4, 5);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new Size(179, 80);
            this.cmdExit.TabIndex = 2;
            this.cmdExit.Text = "E&xit";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new EventHandler(this.cmdExit_Click);
            // 
            // cmdCursor
            // 
            this.cmdCursor.AccessibleName = "";
            this.cmdCursor.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cmdCursor.Image = ((Image)(resources.GetObject("cmdCursor.Image")));
            this.cmdCursor.Location = new Point(4, 15);
            this.cmdCursor.Margin = new Padding(4, 5, 4, 5);
            this.cmdCursor.Name = "cmdCursor";
            this.cmdCursor.Size = new Size(366, 80);
            this.cmdCursor.TabIndex = 0;
            this.cmdCursor.Text = "Show Circular &Cursor";
            this.cmdCursor.TextAlign = ContentAlignment.MiddleRight;
            this.cmdCursor.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.cmdCursor.UseVisualStyleBackColor = true;
            this.cmdCursor.Click += new EventHandler(this.cmdCursor_Click);
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new ToolStripItem[] { this.mnuFile, this.mnuHelp });
            this.mnuMain.Location = new Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Padding = new Padding(9, 3, 0, 3);
            this.mnuMain.Size = new Size(774, 31);
            this.mnuMain.TabIndex = 0;
            this.mnuMain.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new ToolStripItem[] { this.mniCursor, this.mniHide, this.mniSep00, this.mniOpen, this.mniSave, this.mniSep01, this.mniExit });
            this.mnuFile.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new Size(46, 25);
            this.mnuFile.Text = "&File";
            this.mnuFile.DropDownOpening += new EventHandler(this.mnuFile_DropDownOpening);
            // 
            // mniCursor
            // 
            this.mniCursor.Image = ((Image)(resources.GetObject("mniCursor.Image")));
            this.mniCursor.ImageScaling = ToolStripItemImageScaling.None;
            this.mniCursor.Name = "mniCursor";
            this.mniCursor.Size = new Size(274, 38);
            this.mniCursor.Text = "Show &Cursor";
            this.mniCursor.Click += new EventHandler(this.mniCursor_Click);
            // 
            // mniHide
            // 
            this.mniHide.Image = ((Image)(resources.GetObject("mniHide.Image")));
            this.mniHide.ImageScaling = ToolStripItemImageScaling.None;
            this.mniHide.Name = "mniHide";
            this.mniHide.ShortcutKeys = ((Keys)((Keys.Control | Keys.W)));
            this.mniHide.Size = new Size(274, 38);
            this.mniHide.Text = "Hide &Window";
            this.mniHide.Click += new EventHandler(this.mniHide_Click);
            // 
            // mniSep00
            // 
            this.mniSep00.Name = "mniSep00";
            this.mniSep00.Size = new Size(271, 6);
            // 
            // mniOpen
            // 
            this.mniOpen.Image = ((Image)(resources.GetObject("mniOpen.Image")));
            this.mniOpen.ImageScaling = ToolStripItemImageScaling.None;
            this.mniOpen.Name = "mniOpen";
            this.mniOpen.ShortcutKeys = ((Keys)((Keys.Control | Keys.O)));
            this.mniOpen.Size = new Size(274, 38);
            this.mniOpen.Text = "&Open Settings...";
            this.mniOpen.Click += new EventHandler(this.mniOpen_Click);
            // 
            // mniSave
            // 
            this.mniSave.Image = ((Image)(resources.GetObject("mniSave.Image")));
            this.mniSave.ImageScaling = ToolStripItemImageScaling.None;
            this.mniSave.Name = "mniSave";
            this.mniSave.ShortcutKeys = ((Keys)((Keys.Control | Keys.S)));
            this.mniSave.Size = new Size(274, 38);
            this.mniSave.Text = "&Save Settings As...";
            this.mniSave.Click += new EventHandler(this.mniSave_Click);
            // 
            // mniSep01
            // 
            this.mniSep01.Name = "mniSep01";
            this.mniSep01.Size = new Size(271, 6);
            // 
            // mniExit
            // 
            this.mniExit.Name = "mniExit";
            this.mniExit.Size = new Size(274, 38);
            this.mniExit.Text = "E&xit";
            this.mniExit.Click += new EventHandler(this.mniExit_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new ToolStripItem[] { this.mniAbout });
            this.mnuHelp.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new Size(54, 25);
            this.mnuHelp.Text = "&Help";
            this.mnuHelp.DropDownOpening += new EventHandler(this.mnuHelp_DropDownOpening);
            // 
            // mniAbout
            // 
            this.mniAbout.Image = ((Image)(resources.GetObject("mniAbout.Image")));
            this.mniAbout.ImageScaling = ToolStripItemImageScaling.None;
            this.mniAbout.Name = "mniAbout";
            this.mniAbout.Size = new Size(270, 38);
            this.mniAbout.Text = "&About Pointing Magnifier";
            this.mniAbout.Click += new EventHandler(this.mniAbout_Click);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.ForeColor = Color.Silver;
            this.lblVersion.Location = new Point(720, -3);
            this.lblVersion.Margin = new Padding(4, 0, 4, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(59, 20);
            this.lblVersion.TabIndex = 0;
            this.lblVersion.Text = "version";
            this.lblVersion.TextAlign = ContentAlignment.TopRight;
            // 
            // lblStartup
            // 
            this.lblStartup.AutoSize = true;
            this.lblStartup.Dock = DockStyle.Fill;
            this.lblStartup.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.lblStartup.Location = new Point(3, 3);
            this.lblStartup.Margin = new Padding(3);
            this.lblStartup.Name = "lblStartup";
            this.lblStartup.Size = new Size(362, 25);
            this.lblStartup.TabIndex = 0;
            this.lblStartup.Text = "On Application Start:";
            // 
            // tblStartup
            // 
            this.tblStartup.ColumnCount = 1;
            this.tblStartup.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblStartup.Controls.Add(this.chkSettingsOnStart, 0, 2);
            this.tblStartup.Controls.Add(this.lblStartup, 0, 0);
            this.tblStartup.Controls.Add(this.chkCursorOnStart, 0, 1);
            this.tblStartup.Dock = DockStyle.Fill;
            this.tblStartup.Location = new Point(3, 3);
            this.tblStartup.Name = "tblStartup";
            this.tblStartup.RowCount = 3;
            this.tblStartup.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tblStartup.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tblStartup.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33333F));
            this.tblStartup.Size = new Size(368, 93);
            this.tblStartup.TabIndex = 0;
            // 
            // tblOptions
            // 
            this.tblOptions.ColumnCount = 2;
            this.tblOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this.tblOptions.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tblOptions.Controls.Add(this.numClickThruTime, 1, 4);
            this.tblOptions.Controls.Add(this.cmdDefaults, 1, 13);
            this.tblOptions.Controls.Add(this.trkSpeed, 0, 12);
            this.tblOptions.Controls.Add(this.chkBringToTopOnMagnify, 0, 10);
            this.tblOptions.Controls.Add(this.chkSpeed, 0, 11);
            this.tblOptions.Controls.Add(this.lblWhenMagnifying, 0, 9);
            this.tblOptions.Controls.Add(this.lblOptions, 0, 0);
            this.tblOptions.Controls.Add(this.lblRadius, 0, 1);
            this.tblOptions.Controls.Add(this.numRadius, 1, 1);
            this.tblOptions.Controls.Add(this.lblMagnification, 0, 2);
            this.tblOptions.Controls.Add(this.numMagnification, 1, 2);
            this.tblOptions.Controls.Add(this.lblDragBorder, 0, 3);
            this.tblOptions.Controls.Add(this.numDragBorder, 1, 3);
            this.tblOptions.Controls.Add(this.cmdColor, 1, 6);
            this.tblOptions.Controls.Add(this.lblTransparency, 0, 5);
            this.tblOptions.Controls.Add(this.lblColor, 0, 6);
            this.tblOptions.Controls.Add(this.numTransparency, 1, 5);
            this.tblOptions.Controls.Add(this.lblCrosshairs, 0, 7);
            this.tblOptions.Controls.Add(this.cboCrosshairs, 1, 7);
            this.tblOptions.Controls.Add(this.lblClickThruTime, 0, 4);
            this.tblOptions.Dock = DockStyle.Fill;
            this.tblOptions.Location = new Point(3, 102);
            this.tblOptions.Name = "tblOptions";
            this.tblOptions.RowCount = 14;
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 4.129793F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.RowStyles.Add(new RowStyle(SizeType.Percent, 7.37463F));
            this.tblOptions.Size = new Size(368, 450);
            this.tblOptions.TabIndex = 1;
            // 
            // numClickThruTime
            // 
            this.numClickThruTime.AccessibleDescription = "NumericUpDown control showing the time the mouse button must be held down to issue a click through the area cursor";
            this.numClickThruTime.AccessibleName = "Cursor Click-Thru Time";
            this.numClickThruTime.AutoSize = true;
            this.numClickThruTime.Dock = DockStyle.Fill;
            this.numClickThruTime.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numClickThruTime.Location = new Point(223, 135);
            this.numClickThruTime.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numClickThruTime.Minimum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numClickThruTime.Name = "numClickThruTime";
            this.numClickThruTime.Size = new Size(142, 26);
            this.numClickThruTime.TabIndex = 8;
            this.numClickThruTime.Value = new decimal(new int[] { 485, 0, 0, 0 });
            this.numClickThruTime.ValueChanged += new EventHandler(this.numClickThruTime_ValueChanged);
            // 
            // trkSpeed
            // 
            this.trkSpeed.AccessibleDescription = "Slider ranging from 1 to 20 for the mouse speed when magnified";
            this.trkSpeed.AccessibleName = "Magnified Mouse Speed Slider";
            this.tblOptions.SetColumnSpan(this.trkSpeed, 2);
            this.trkSpeed.Dock = DockStyle.Fill;
            this.trkSpeed.Location = new Point(3, 384);
            this.trkSpeed.Maximum = 20;
            this.trkSpeed.Minimum = 1;
            this.trkSpeed.Name = "trkSpeed";
            this.trkSpeed.Size = new Size(362, 27);
            this.trkSpeed.TabIndex = 18;
            this.trkSpeed.TipBackColor = SystemColors.Highlight;
            this.trkSpeed.TipForeColor = SystemColors.HighlightText;
            this.trkSpeed.Value = 10;
            this.trkSpeed.Scroll += new EventHandler(this.trkSpeed_Scroll);
            // 
            // lblWhenMagnifying
            // 
            this.lblWhenMagnifying.AutoSize = true;
            this.tblOptions.SetColumnSpan(this.lblWhenMagnifying, 2);
            this.lblWhenMagnifying.Dock = DockStyle.Fill;
            this.lblWhenMagnifying.Location = new Point(3, 285);
            this.lblWhenMagnifying.Margin = new Padding(3);
            this.lblWhenMagnifying.Name = "lblWhenMagnifying";
            this.lblWhenMagnifying.Size = new Size(362, 27);
            this.lblWhenMagnifying.TabIndex = 15;
            this.lblWhenMagnifying.Text = "When magnifying the cursor as a lens:";
            this.lblWhenMagnifying.TextAlign = ContentAlignment.BottomLeft;
            this.lblWhenMagnifying.Click += new EventHandler(this.lblWhenMagnifying_Click);
            // 
            // lblOptions
            // 
            this.lblOptions.AutoSize = true;
            this.tblOptions.SetColumnSpan(this.lblOptions, 2);
            this.lblOptions.Dock = DockStyle.Fill;
            this.lblOptions.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.lblOptions.Location = new Point(3, 3);
            this.lblOptions.Margin = new Padding(3);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new Size(362, 27);
            this.lblOptions.TabIndex = 0;
            this.lblOptions.Text = "Cursor Options:";
            // 
            // numRadius
            // 
            this.numRadius.AccessibleDescription = "NumericUpDown control showing the radius in pixels";
            this.numRadius.AccessibleName = "Cursor Radius";
            this.numRadius.AutoSize = true;
            this.numRadius.Dock = DockStyle.Fill;
            this.numRadius.Location = new Point(223, 36);
            this.numRadius.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numRadius.Minimum = new decimal(new int[] { 25, 0, 0, 0 });
            this.numRadius.Name = "numRadius";
            this.numRadius.Size = new Size(142, 26);
            this.numRadius.TabIndex = 2;
            this.numRadius.Value = new decimal(new int[] { 75, 0, 0, 0 });
            this.numRadius.UpDownButtonClick += new EventHandler<UpDownClickEventArgs>(this.numRadius_UpDownButtonClick);
            this.numRadius.ValueChanged += new EventHandler(this.numRadius_ValueChanged);
            // 
            // numMagnification
            // 
            this.numMagnification.AccessibleDescription = "NumericUpDown control showing the cursor magnification factor";
            this.numMagnification.AccessibleName = "Cursor Magnification";
            this.numMagnification.AutoSize = true;
            this.numMagnification.DecimalPlaces = 1;
            this.numMagnification.Dock = DockStyle.Fill;
            this.numMagnification.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numMagnification.Location = new Point(223, 69);
            this.numMagnification.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numMagnification.Minimum = new decimal(new int[] { 11, 0, 0, 65536 });
            this.numMagnification.Name = "numMagnification";
            this.numMagnification.Size = new Size(142, 26);
            this.numMagnification.TabIndex = 4;
            this.numMagnification.Value = new decimal(new int[] { 3, 0, 0, 0 });
            this.numMagnification.UpDownButtonClick += new EventHandler<UpDownClickEventArgs>(this.numMagnification_UpDownButtonClick);
            this.numMagnification.ValueChanged += new EventHandler(this.numMagnification_ValueChanged);
            // 
            // numDragBorder
            // 
            this.numDragBorder.AccessibleDescription = "NumericUpDown control showing the cursor drag border thickness";
            this.numDragBorder.AccessibleName = "Cursor Magnification";
            this.numDragBorder.AutoSize = true;
            this.numDragBorder.DecimalPlaces = 2;
            this.numDragBorder.Dock = DockStyle.Fill;
            this.numDragBorder.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numDragBorder.Location = new Point(223, 102);
            this.numDragBorder.Maximum = new decimal(new int[] { 35, 0, 0, 131072 });
            this.numDragBorder.Minimum = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numDragBorder.Name = "numDragBorder";
            this.numDragBorder.Size = new Size(142, 26);
            this.numDragBorder.TabIndex = 6;
            this.numDragBorder.Value = new decimal(new int[] { 15, 0, 0, 131072 });
            this.numDragBorder.ValueChanged += new EventHandler(this.numDragBorder_ValueChanged);
            // 
            // numTransparency
            // 
            this.numTransparency.AccessibleDescription = "NumericUpDown control showing cursor transparency";
            this.numTransparency.AccessibleName = "Cursor Transparency";
            this.numTransparency.AutoSize = true;
            this.numTransparency.DecimalPlaces = 2;
            this.numTransparency.Dock = DockStyle.Fill;
            this.numTransparency.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numTransparency.Location = new Point(223, 168);
            this.numTransparency.Maximum = new decimal(new int[] { 90, 0, 0, 131072 });
            this.numTransparency.Minimum = new decimal(new int[] { 10, 0, 0, 131072 });
            this.numTransparency.Name = "numTransparency";
            this.numTransparency.Size = new Size(142, 26);
            this.numTransparency.TabIndex = 10;
            this.numTransparency.Value = new decimal(new int[] { 5, 0, 0, 65536 });
            this.numTransparency.ValueChanged += new EventHandler(this.numTransparency_ValueChanged);
            // 
            // cboCrosshairs
            // 
            this.cboCrosshairs.Dock = DockStyle.Fill;
            this.cboCrosshairs.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboCrosshairs.FormattingEnabled = true;
            this.cboCrosshairs.Items.AddRange(new object[] { "Black", "White", "Invert" });
            this.cboCrosshairs.Location = new Point(223, 234);
            this.cboCrosshairs.Name = "cboCrosshairs";
            this.cboCrosshairs.Size = new Size(142, 28);
            this.cboCrosshairs.TabIndex = 14;
            this.cboCrosshairs.SelectedIndexChanged += new EventHandler(this.cboCrosshairs_SelectedIndexChanged);
            // 
            // lblClickThruTime
            // 
            this.lblClickThruTime.AutoSize = true;
            this.lblClickThruTime.Dock = DockStyle.Fill;
            this.lblClickThruTime.Location = new Point(3, 135);
            this.lblClickThruTime.Margin = new Padding(3);
            this.lblClickThruTime.Name = "lblClickThruTime";
            this.lblClickThruTime.Size = new Size(214, 27);
            this.lblClickThruTime.TabIndex = 7;
            this.lblClickThruTime.Text = "Cursor click-thru time (ms)";
            this.lblClickThruTime.Click += new EventHandler(this.lblClickThruTime_Click);
            // 
            // tblShortcuts
            // 
            this.tblShortcuts.ColumnCount = 1;
            this.tblShortcuts.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblShortcuts.Controls.Add(this.chkSettings, 0, 9);
            this.tblShortcuts.Controls.Add(this.keySuppress, 0, 8);
            this.tblShortcuts.Controls.Add(this.chkSuppress, 0, 7);
            this.tblShortcuts.Controls.Add(this.lblShortcuts, 0, 0);
            this.tblShortcuts.Controls.Add(this.chkEscape, 0, 1);
            this.tblShortcuts.Controls.Add(this.chkMagnify, 0, 5);
            this.tblShortcuts.Controls.Add(this.chkCursor, 0, 3);
            this.tblShortcuts.Controls.Add(this.keyCursor, 0, 4);
            this.tblShortcuts.Controls.Add(this.keyMagnify, 0, 6);
            this.tblShortcuts.Controls.Add(this.keySettings, 0, 10);
            this.tblShortcuts.Controls.Add(this.tblArrows, 0, 2);
            this.tblShortcuts.Dock = DockStyle.Fill;
            this.tblShortcuts.Location = new Point(377, 3);
            this.tblShortcuts.Name = "tblShortcuts";
            this.tblShortcuts.RowCount = 11;
            this.tblMaster.SetRowSpan(this.tblShortcuts, 2);
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 6.832416F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 14.64089F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 14.64089F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 14.64089F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 5.767339F));
            this.tblShortcuts.RowStyles.Add(new RowStyle(SizeType.Percent, 14.64089F));
            this.tblShortcuts.Size = new Size(368, 549);
            this.tblShortcuts.TabIndex = 1;
            // 
            // keySuppress
            // 
            this.keySuppress.AccessibleDescription = "Keyboard shortcut picker for suppressing the cursor while a key is held down";
            this.keySuppress.AccessibleName = "Suppress Keyboard Shortcut";
            this.keySuppress.AutoSize = true;
            this.keySuppress.Cursor = Cursors.Arrow;
            this.keySuppress.Dock = DockStyle.Top;
            this.keySuppress.DropDownStyle = ComboBoxStyle.DropDownList;
            this.keySuppress.IncludeTab = false;
            this.keySuppress.Location = new Point(30, 355);
            this.keySuppress.Margin = new Padding(30, 3, 3, 3);
            this.keySuppress.MinimumSize = new Size(340, 70);
            this.keySuppress.Name = "keySuppress";
            this.keySuppress.Shortcut = Keys.ControlKey;
            this.keySuppress.Size = new Size(340, 70);
            this.keySuppress.TabIndex = 8;
            this.keySuppress.ShortcutChanged += new EventHandler<Keys>(this.keySuppress_ShortcutChanged);
            // 
            // lblShortcuts
            // 
            this.lblShortcuts.AutoSize = true;
            this.lblShortcuts.Dock = DockStyle.Fill;
            this.lblShortcuts.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.lblShortcuts.Location = new Point(3, 3);
            this.lblShortcuts.Margin = new Padding(3);
            this.lblShortcuts.Name = "lblShortcuts";
            this.lblShortcuts.Size = new Size(362, 25);
            this.lblShortcuts.TabIndex = 0;
            this.lblShortcuts.Text = "Global Keyboard Shortcuts:";
            // 
            // keyCursor
            // 
            this.keyCursor.AccessibleDescription = "Keyboard shortcut picker for turning on or off the cursor";
            this.keyCursor.AccessibleName = "Cursor Keyboard Shortcut";
            this.keyCursor.AutoSize = true;
            this.keyCursor.Cursor = Cursors.Arrow;
            this.keyCursor.Dock = DockStyle.Top;
            this.keyCursor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.keyCursor.IncludeTab = false;
            this.keyCursor.Location = new Point(30, 133);
            this.keyCursor.Margin = new Padding(30, 3, 3, 3);
            this.keyCursor.MinimumSize = new Size(340, 70);
            this.keyCursor.Name = "keyCursor";
            this.keyCursor.Shortcut = Keys.F11;
            this.keyCursor.Size = new Size(340, 70);
            this.keyCursor.TabIndex = 4;
            this.keyCursor.ShortcutChanged += new EventHandler<Keys>(this.keyCursor_ShortcutChanged);
            // 
            // keyMagnify
            // 
            this.keyMagnify.AccessibleDescription = "Keyboard shortcut picker for magnifying or demagnifying the cursor";
            this.keyMagnify.AccessibleName = "Magnify Keyboard Shortcut";
            this.keyMagnify.AutoSize = true;
            this.keyMagnify.Cursor = Cursors.Arrow;
            this.keyMagnify.Dock = DockStyle.Top;
            this.keyMagnify.DropDownStyle = ComboBoxStyle.DropDownList;
            this.keyMagnify.IncludeTab = false;
            this.keyMagnify.Location = new Point(30, 244);
            this.keyMagnify.Margin = new Padding(30, 3, 3, 3);
            this.keyMagnify.MinimumSize = new Size(340, 70);
            this.keyMagnify.Name = "keyMagnify";
            this.keyMagnify.Shortcut = ((Keys)((Keys.Control | Keys.F11)));
            this.keyMagnify.Size = new Size(340, 70);
            this.keyMagnify.TabIndex = 6;
            this.keyMagnify.ShortcutChanged += new EventHandler<Keys>(this.keyMagnify_ShortcutChanged);
            // 
            // keySettings
            // 
            this.keySettings.AccessibleDescription = "Keyboard shortcut picker for showing the settings window";
            this.keySettings.AccessibleName = "Settings Keyboard Shortcut";
            this.keySettings.AutoSize = true;
            this.keySettings.Cursor = Cursors.Arrow;
            this.keySettings.Dock = DockStyle.Top;
            this.keySettings.DropDownStyle = ComboBoxStyle.DropDownList;
            this.keySettings.IncludeTab = false;
            this.keySettings.Location = new Point(30, 466);
            this.keySettings.Margin = new Padding(30, 3, 3, 3);
            this.keySettings.MinimumSize = new Size(340, 70);
            this.keySettings.Name = "keySettings";
            this.keySettings.Shortcut = ((Keys)((Keys.Shift | Keys.F11)));
            this.keySettings.Size = new Size(340, 70);
            this.keySettings.TabIndex = 10;
            this.keySettings.ShortcutChanged += new EventHandler<Keys>(this.keySettings_ShortcutChanged);
            // 
            // tblMaster
            // 
            this.tblMaster.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tblMaster.ColumnCount = 2;
            this.tblMaster.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tblMaster.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tblMaster.Controls.Add(this.tblStartup, 0, 0);
            this.tblMaster.Controls.Add(this.tblOptions, 0, 1);
            this.tblMaster.Controls.Add(this.tblShortcuts, 1, 0);
            this.tblMaster.Location = new Point(12, 34);
            this.tblMaster.Name = "tblMaster";
            this.tblMaster.RowCount = 2;
            this.tblMaster.RowStyles.Add(new RowStyle(SizeType.Percent, 18F));
            this.tblMaster.RowStyles.Add(new RowStyle(SizeType.Percent, 82F));
            this.tblMaster.Size = new Size(748, 555);
            this.tblMaster.TabIndex = 2;
            // 
            // tblButtons
            // 
            this.tblButtons.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.tblButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tblButtons.ColumnCount = 3;
            this.tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            this.tblButtons.Controls.Add(this.cmdCursor, 0, 0);
            this.tblButtons.Controls.Add(this.cmdHide, 1, 0);
            this.tblButtons.Controls.Add(this.cmdExit, 2, 0);
            this.tblButtons.Location = new Point(12, 598);
            this.tblButtons.Name = "tblButtons";
            this.tblButtons.RowCount = 1;
            this.tblButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblButtons.Size = new Size(748, 100);
            this.tblButtons.TabIndex = 3;
            // 
            // ttRadMag
            // 
            this.ttRadMag.AutomaticDelay = 0;
            this.ttRadMag.IsBalloon = true;
            this.ttRadMag.ToolTipIcon = ToolTipIcon.Info;
            // 
            // tblArrows
            // 
            this.tblArrows.ColumnCount = 2;
            this.tblArrows.ColumnStyles.Add(new ColumnStyle());
            this.tblArrows.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 65F));
            this.tblArrows.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tblArrows.Controls.Add(this.chkArrows, 0, 0);
            this.tblArrows.Controls.Add(this.numArrows, 1, 0);
            this.tblArrows.Dock = DockStyle.Fill;
            this.tblArrows.Location = new Point(3, 65);
            this.tblArrows.Name = "tblArrows";
            this.tblArrows.RowCount = 1;
            this.tblArrows.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblArrows.Size = new Size(362, 31);
            this.tblArrows.TabIndex = 2;
            // 
            // chkArrows
            // 
            this.chkArrows.AutoSize = true;
            this.chkArrows.Checked = true;
            this.chkArrows.CheckState = CheckState.Checked;
            this.chkArrows.Dock = DockStyle.Fill;
            this.chkArrows.Location = new Point(7, 3);
            this.chkArrows.Margin = new Padding(7, 3, 1, 3);
            this.chkArrows.Name = "chkArrows";
            this.chkArrows.Size = new Size(280, 25);
            this.chkArrows.TabIndex = 0;
            this.chkArrows.Text = "Arrows nudge cursor/lens by (pixels)";
            this.chkArrows.UseVisualStyleBackColor = true;
            this.chkArrows.CheckedChanged += new EventHandler(this.chkArrows_CheckedChanged);
            // 
            // numArrows
            // 
            this.numArrows.AccessibleDescription = "NumericUpDown control showing the number of pixels the arrow keys will move the lens";
            this.numArrows.AccessibleName = "Arrow Nudge-By Pixels";
            this.numArrows.AutoSize = true;
            this.numArrows.Dock = DockStyle.Fill;
            this.numArrows.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numArrows.Location = new Point(289, 2);
            this.numArrows.Margin = new Padding(1, 2, 2, 3);
            this.numArrows.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.numArrows.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numArrows.Name = "numArrows";
            this.numArrows.Size = new Size(71, 26);
            this.numArrows.TabIndex = 1;
            this.numArrows.Value = new decimal(new int[] { 50, 0, 0, 0 });
            this.numArrows.ValueChanged += new EventHandler(this.numArrows_ValueChanged);
            // 
            // MainForm
            // 
            this.AccessibleDescription = "";
            this.AccessibleName = "";
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(774, 711);
            this.Controls.Add(this.tblButtons);
            this.Controls.Add(this.tblMaster);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.mnuMain);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMain;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MinimumSize = new Size(790, 750);
            this.Name = "MainForm";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Pointing Magnifier 3 - Settings";
            this.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new EventHandler(this.MainForm_Load);
            this.MouseClick += new MouseEventHandler(this.MainForm_MouseClick);
            this.sysMenu.ResumeLayout(false);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.tblStartup.ResumeLayout(false);
            this.tblStartup.PerformLayout();
            this.tblOptions.ResumeLayout(false);
            this.tblOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numClickThruTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMagnification)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDragBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTransparency)).EndInit();
            this.tblShortcuts.ResumeLayout(false);
            this.tblShortcuts.PerformLayout();
            this.tblMaster.ResumeLayout(false);
            this.tblButtons.ResumeLayout(false);
            this.tblArrows.ResumeLayout(false);
            this.tblArrows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArrows)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
