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
