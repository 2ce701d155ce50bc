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
