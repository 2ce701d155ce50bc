using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace PointingMagnifier
{
    /// <summary>
    /// Lets only one copy run, then runs MainForm on this STA thread until it closes.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // The mutex name is the assembly's GuidAttribute value, so every copy of the same
            // build shares one name. Without a "Global\" prefix the name lives in the session
            // namespace, so the one-copy rule holds per logon session.
            var attribute = Assembly.GetExecutingAssembly().GetCustomAttribute<GuidAttribute>();
            // false means the mutex is not owned at creation; WaitOne below takes ownership. The
            // using keeps the handle open until Application.Run returns, which is what keeps other
            // copies out.
            using (Mutex mutex = new Mutex(false, attribute.Value))
            {
                //if the mutex is still present and cant be accquired, allow only 1 instance of the app to run at a time
                if (!mutex.WaitOne(0, false))
                {
                    // DefaultDesktopOnly shows the box on the active desktop, since this copy has
                    // no window yet to own it.
                    MessageBox.Show("The Pointing Magnifier is already running. An icon for it can be found in the System Tray.", "Pointing Magnifier", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    GC.Collect();
                    return; //the finally block gets executed before the method returns
                }

                // Both calls must come before the first window is created.
                // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
                // exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Blocks until MainForm closes; only then does the using dispose the mutex.
                Application.Run(new MainForm());
            }
        }
    }
}

namespace PointingMagnifier.Properties
{
    /// <summary>
    /// Strongly typed accessor for the embedded resources of this assembly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use. Concurrent first calls may each build an equivalent
                // manager, and the last assignment wins.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PointingMagnifier.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}

namespace PointingMagnifier.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.6.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// A single shared instance, wrapped by Synchronized so that access from several threads is
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// User-scoped, so each user keeps an own value, written by Save and re-read by Reload. The
        /// attribute value applies until something has been saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CursorOnStart {
            get {
                return ((bool)(this["CursorOnStart"]));
            }
            set {
                this["CursorOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SettingsOnStart {
            get {
                return ((bool)(this["SettingsOnStart"]));
            }
            set {
                this["SettingsOnStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int Radius {
            get {
                return ((int)(this["Radius"]));
            }
            set {
                this["Radius"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public double Magnification {
            get {
                return ((double)(this["Magnification"]));
            }
            set {
                this["Magnification"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double Transparency {
            get {
                return ((double)(this["Transparency"]));
            }
            set {
                this["Transparency"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DodgerBlue")]
        public global::System.Drawing.Color Color {
            get {
                return ((global::System.Drawing.Color)(this["Color"]));
            }
            set {
                this["Color"] = value;
            }
        }
        
        /// <summary>
        /// 1 is CrosshairsStyle.Black, since None is 0. MainModel casts between the int and the
        /// enum.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Crosshairs {
            get {
                return ((int)(this["Crosshairs"]));
            }
            set {
                this["Crosshairs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FocusOnMagnify {
            get {
                return ((bool)(this["FocusOnMagnify"]));
            }
            set {
                this["FocusOnMagnify"] = value;
            }
        }
        
        /// <summary>
        /// -1 is the automatic gain, matching the value MainModel clamps anything below 1 to.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int MagnifiedGain {
            get {
                return ((int)(this["MagnifiedGain"]));
            }
            set {
                this["MagnifiedGain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EscToLeave {
            get {
                return ((bool)(this["EscToLeave"]));
            }
            set {
                this["EscToLeave"] = value;
            }
        }
        
        /// <summary>
        /// Holds a string in the form KeyShortcut.ToString writes, parsed back by
        /// KeyShortcut.FromString in MainModel.ReadFromSettings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("F12")]
        public string CursorKeys {
            get {
                return ((string)(this["CursorKeys"]));
            }
            set {
                this["CursorKeys"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Shift+F12")]
        public string MagnifyKeys {
            get {
                return ((string)(this["MagnifyKeys"]));
            }
            set {
                this["MagnifyKeys"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ControlKey")]
        public string SuppressKeys {
            get {
                return ((string)(this["SuppressKeys"]));
            }
            set {
                this["SuppressKeys"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Control+F12")]
        public string SettingsKeys {
            get {
                return ((string)(this["SettingsKeys"]));
            }
            set {
                this["SettingsKeys"] = value;
            }
        }
    }
}
