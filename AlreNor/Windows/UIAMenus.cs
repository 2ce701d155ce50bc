using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Automation;

namespace AlreNor.Windows
{
    /// <summary>
    /// A class that uses UIA to monitor menu openings and closings.
    /// </summary>
	public abstract class UIAMenus
	{
        /// <summary>
        /// Constant-value menu events of interest.
        /// </summary>
        public class MenuEvent
        {
            /// <summary>No event.</summary>
            public const uint None = 0x0;

            /// <summary>Menu opening.</summary>
            public const uint Open = 0x1;

            /// <summary>Menu closing.</summary>
            public const uint Close = 0x2;

            /// <summary>
            /// Returns a string name for the given menu event.
            /// </summary>
            public static string ToString(uint id)
            {
                switch (id)
                {
                    case MenuEvent.None: return "None";
                    case MenuEvent.Open: return "Open";
                    case MenuEvent.Close: return "Close";
                    // Unknown or combined flag values map to an empty string.
                    default: return String.Empty;
                }
            }
        }

        /// <summary>
        /// The structure that tree types can have: none, self, one, many.
        /// </summary>
        public enum UITree
        {
            None = 0x00,

            Self = 0x01,
            Kids = 0x02,
            SelfKids = 0x03,

            /// <summary>
            /// Subtree includes all the bits of SelfKids.
            /// </summary>
            Subtree = 0x07,
        };

        /// <summary>
        /// Registration structure for listening for menu events.
        /// </summary>
        protected struct RegState
        {
            /// <summary>
            /// The default struct has a zero handle, no events and UITree.None; the caller fills in
            /// its fields.
            /// </summary>
            public static readonly RegState Empty = new RegState();

            public IntPtr Hwnd;
            public uint Events;
            public UITree Tree;
        }

        /// <summary>Menu listeners.</summary>
        protected readonly List<KeyValuePair<IntPtr, uint>> _listeners = new List<KeyValuePair<IntPtr,uint>>();

        /// <summary>Locking object for synchronizing listener access.</summary>
        protected readonly object _lockObj = new object();

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public UIAMenus()
            : base()
        {
        }

        /// <summary>
        /// Registers a new UIA listener for menu events.
        /// </summary>
        public virtual void RegisterListener(IntPtr hWnd, uint menuEvents, UITree tree, bool async)
        {
            // register on a separate MTA thread
            Thread t = new Thread(UIARegister);
            t.Name = "Register Listener Thread";
            // UIA event registration runs on an MTA background thread, so it does not block an STA
            // UI thread and does not keep the process alive.
            t.SetApartmentState(ApartmentState.MTA);
            t.IsBackground = true;
            RegState r = RegState.Empty;
            r.Hwnd = hWnd;
            r.Events = menuEvents;
            r.Tree = tree;
            // The struct is boxed and passed to UIARegister as its object state.
            t.Start(r);
            if (!async)
            {
                // When async is false, the caller blocks until registration finishes.
                t.Join();
            }
        }

        /// <summary>
        /// Registers a new UIA listener for menu events.
        /// </summary>
        protected abstract void UIARegister(object state);

        #region Events

        /// <summary> 
        /// Event that is raised when a menu of interest is opening.
        /// </summary> 
        public event EventHandler<IntPtr> MenuOpened;

        /// <summary> 
        /// Event that is raised when a menu of interest is closing.
        /// </summary> 
        public event EventHandler<IntPtr> MenuClosed;
        #endregion

        /// <summary> 
        /// Raises the MenuOpened event. 
        /// </summary> 
        protected virtual void OnMenuOpened(IntPtr e)
        {
            // The handlers run asynchronously on a pool thread, each in turn.
            EventHandler<IntPtr> handler = MenuOpened;
            if (handler != null) ThreadPool.QueueUserWorkItem(state => handler(this, e));
        }

        /// <summary> 
        /// Raises the MenuClosed event. 
        /// </summary> 
        protected virtual void OnMenuClosed(IntPtr e)
        {
            EventHandler<IntPtr> handler = MenuClosed;
            if (handler != null) ThreadPool.QueueUserWorkItem(state => handler(this, e));
        }

        /// <summary>
        /// Unregisters all UIA listeners.
        /// </summary>
        public virtual void UnregisterListeners(bool async)
        {
            // Uses the same MTA thread pattern as registration.
            Thread t = new Thread(UIAUnregister);
            t.Name = "Unregister Listeners Thread";
            t.SetApartmentState(ApartmentState.MTA);
            t.IsBackground = true;
            t.Start();
            if (!async)
            {
                t.Join();
            }
        }

        /// <summary>
        /// Unregisters all UIA listeners.
        /// </summary>
        protected abstract void UIAUnregister();

        /// <summary>
        /// Gets a count of the number of listeners.
        /// </summary>
        public int Listeners
        {
            // Reads the list without taking _lockObj.
            get { return _listeners.Count; }
        }

        /// <summary>
        /// Returns the listeners. May be slow!
        /// </summary>
        public string NowListening
        {
            get
            {
                StringBuilder sb = new StringBuilder("Listeners: ");
                if (_listeners?.Count > 0)
                {
                    foreach (var kvp in _listeners)
                    {
                        // Each entry is written as event name and then window handle.
                        sb.AppendFormat("<{0}:{1}>; ", MenuEventName(kvp.Value), kvp.Key);
                    }
                }
                else
                {
                    sb.Append("None.");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns the name of the menu event.
        /// </summary>
        protected virtual string MenuEventName(uint menuEvent)
        {
            return MenuEvent.ToString(menuEvent);
        }

        /// <summary>
        /// Determines whether we're listening for the given element and menu event.
        /// </summary>
        public bool ListeningFor(IntPtr hWnd, uint menuEvent)
        {
            foreach (var kvp in _listeners)
            {
                // The match must be exact, so a listener with combined flags does not match a
                // single event.
                if (kvp.Key == hWnd && kvp.Value == menuEvent) return true;
            }
            return false;
        }

        /// <summary>
        /// Finalizes the instance.
        /// </summary>
		~UIAMenus() // finalizer
        {
            // This runs on the finalizer thread, and it calls UIAUnregister directly instead of
            // starting an MTA thread.
            if (_listeners?.Count > 0)
            {
                UIAUnregister();
            }
		}
    }
}
