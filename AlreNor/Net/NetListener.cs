using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;

namespace AlreNor.Net
{
    /// <summary>
    /// Serves one TCP client at a time on a background thread. Each read is decoded as UTF-8 and
    /// handed to the owner's UI thread through the events, so handlers may touch controls directly.
    /// </summary>
    public class NetListener
    {
        #region Variables and Events

        /// <summary>Listening IP address.</summary>
        protected IPAddress _ip;
        /// <summary>Listening port.</summary>
        protected int _port;
        /// <summary>The Control that owns this listener.</summary>
        protected Control _owner;

        /// <summary>TCP listener.</summary>
        protected TcpListener _server;
        /// <summary>Stream of the currently connected client.</summary>
        protected NetworkStream _clientStream;

        /// <summary>Listening thread.</summary>
        protected Thread _thread;

        /// <summary>Convenience event for general connections.</summary>
        public virtual event EventHandler NetEvent;

        /// <summary>NetEventArgs delegate signature.</summary>
        public delegate void NetEventHandler(Object sender, NetEventArgs e);

        /// <summary>Convenience string event for general connections.</summary>
        public virtual event NetEventHandler NetDataEvent;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a NetListener with default IP and port.
        /// </summary>
        /// <param name="owner">The Control that owns this listener.</param>
        public NetListener(Control owner)
        {
            // The owner must have its window handle before any data arrives, since BeginInvoke
            // throws without one and that exception ends the listening thread.
            _owner = owner;
            // Loopback only, so other machines cannot connect until IP is changed before Start.
            _ip = IPAddress.Parse("127.0.0.1");
            _port = 9080;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the listening IP address.
        /// </summary>
        public virtual string IP
        {
            get
            {
                return _ip.ToString();
            }
            set
            {
                try
                {
                    // Takes effect at the next Start; a running thread keeps the address it
                    // already bound.
                    _ip = IPAddress.Parse(value);
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                    // the caller learns that the old address is kept
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the listening port.
        /// </summary>
        public virtual int Port
        {
            get
            {
                return _port;
            }
            set
            {
                // Zero and negative values are ignored and the previous port stays. Like IP, a
                // change applies only from the next Start.
                if (value > 0)
                {
                    _port = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether a client is connected.
        /// </summary>
        public virtual bool IsConnected
        {
            get
            {
                // True from accepting a client until that client closes. The stream is cleared on
                // the listening thread, so the value can change between this check and a following
                // call.
                return _clientStream != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the thread is listening.
        /// </summary>
        public virtual bool IsListening
        {
            get
            {
                return _thread != null && _thread.IsAlive;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Starts the listener on its own thread.
        /// </summary>
        public virtual void Start()
        {
            // Only one thread may own _server and the port, so a running listener is torn down
            // before the new one binds.
            if (IsListening)
            {
                Stop();
            }

            _thread = new Thread(ThreadListen);
            _thread.Name = String.Format("NetListener {0}", DateTime.Now);
            // A background thread does not keep the process alive after the last form closes.
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Stops the listener and closes the thread.
        /// </summary>
        public virtual void Stop()
        {
            // When the thread has already ended on its own, its finally block has closed
            // everything, so there is nothing left to do.
            if (_thread != null && _thread.IsAlive)
            {
                if (_clientStream != null)
                {
                    // Closing the stream and the server first makes a blocked Read or
                    // AcceptTcpClient return before Abort ends the thread.
                    _clientStream.Close();
                    _clientStream = null;
                }
                if (_server != null)
                {
                    _server.Stop();
                    _server = null;
                }

                _thread.Abort();
                _thread = null;
            }
        }

        /// <summary>
        /// Sends a message to the listener client.
        /// </summary>
        /// <param name="msg">The string message to send.</param>
        /// <returns>Returns true if successful.</returns>
        public virtual bool Send(string msg)
        {
            if (_clientStream == null)
            {
                // No client is connected, so nothing is written.
                return false; // can't say anything is sent yet
            }

            bool sent = true;
            try
            {
                // Raw UTF-8 with no length or delimiter, so the client sees one byte stream and
                // must find message boundaries itself.
                Byte[] binMsg = System.Text.Encoding.UTF8.GetBytes(msg);
                _clientStream.Write(binMsg, 0, binMsg.Length);
            }
            catch (SocketException se)
            {
                Console.WriteLine(se.Message);
                // Failures are logged and reported only through the return value; the connection
                // is kept.
                sent = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                sent = false;
            }

            return sent;
        }
        #endregion

        #region Thread
        /// <summary>
        /// Thread function for listening to remote connections.
        /// </summary>
        protected virtual void ThreadListen()
        {
            try
            {
                // IP and Port are read here, once per Start.
                _server = new TcpListener(_ip, _port);
                _server.Start();

                while (true)
                {
                    // accept connection
                    TcpClient tcpClient = _server.AcceptTcpClient();

                    // get stream
                    _clientStream = tcpClient.GetStream();

                    // wait for response, or for the client to close, which leaves nothing to read
                    while (!_clientStream.DataAvailable && !tcpClient.Client.Poll(0, SelectMode.SelectRead))
                    {
                        // Both tests pass as soon as data arrives or the client closes. The buffer
                        // below is sized after this wait: if the client closed without sending,
                        // Available is 0, the buffer is empty and Read on it returns 0 at once,
                        // which ends the read loop.
                        Thread.Sleep(0);
                    }

                    // create a byte bucket the size of the expected response
                    Byte[] msgByteArray = new Byte[tcpClient.Available];
                    // a string to hold the string value of incoming bytes
                    string msgString = String.Empty;
                    // index of last read
                    int read = 0;
                    // keeps the start of a character split across two reads
                    Decoder utf8 = System.Text.Encoding.UTF8.GetDecoder();

                    // read the incoming bytes until none remain in the stream
                    // read() returns 0 when no more bytes remain to be read
                    while ((read = _clientStream.Read(msgByteArray, 0, msgByteArray.Length)) != 0)
                    {
                        // get a string from the byte array using UTF8 encoding
                        char[] msgChars = new char[utf8.GetCharCount(msgByteArray, 0, read)];
                        // The decoder holds back a trailing incomplete UTF-8 sequence and emits it
                        // with the next read. A two-byte character split 1 + 1 across reads shows
                        // up whole in the second string, and a read made only of such a partial
                        // sequence gives an empty string.
                        utf8.GetChars(msgByteArray, 0, read, msgChars, 0);
                        msgString = new string(msgChars);

                        // if a general connect is observed, fire event
                        if (NetEvent != null)
                        {
                            // Fires once per read, not once per connection. BeginInvoke queues the
                            // call on the UI thread and returns at once, so reading goes on while
                            // handlers run.
                            _owner.BeginInvoke(NetEvent);
                        }

                        // if a packet is received, fire packet string event
                        if (NetDataEvent != null)
                        {
                            // Each read becomes its own event, so one message sent by the client
                            // can arrive as several events, or several messages as one.
                            _owner.BeginInvoke(NetDataEvent, this, new NetEventArgs(msgString));
                        }

                        // check to see if there is more information coming; once the client has
                        // closed, nothing is available and the next read returns 0
                        while (!_clientStream.DataAvailable && !tcpClient.Client.Poll(0, SelectMode.SelectRead))
                        {
                            Thread.Sleep(0);
                        }

                        // refresh these for next loop
                        msgByteArray = new Byte[tcpClient.Available];
                        msgString = String.Empty;
                    }

                    // clean up and prep for next packet
                    tcpClient.Close();
                    _clientStream.Close();
                    // Cleared so IsConnected turns false and Send returns false until the next
                    // client is accepted.
                    _clientStream = null;
                }
            }
            catch (ThreadAbortException tae)
            {
                // Stop ends the thread through this path; the finally block below still runs.
                Console.WriteLine("ThreadAbortException: {0}", tae.Message);
            }
            catch (SocketException se)
            {
                // Also reached when Stop closes the server under a blocked AcceptTcpClient, or
                // when the port cannot be bound. Any exception ends the thread for good;
                // IsListening then turns false and only Start runs it again.
                Console.WriteLine("SocketException: {0}", se.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.Message);
            }
            finally
            {
                // close the client stream
                if (_clientStream != null)
                {
                    _clientStream.Close();
                    _clientStream = null;
                }

                // stop listening
                if (_server != null)
                {
                    // Stopping the server releases the port so a later Start can bind it again.
                    _server.Stop();
                    _server = null;
                }
            }
        }
        #endregion

        #region NetEventArgs Convenience Class
        /// <summary>
        /// Convenience class for passing data received from NetListener clients.
        /// </summary>
        public class NetEventArgs : EventArgs
        {
            /// <summary>The string to be carried by an event.</summary>
            private string _s;

            /// <summary>
            /// Constructs a NetEventArgs instance to carry a string.
            /// </summary>
            public NetEventArgs()
            {
                _s = String.Empty;
            }

            /// <summary>
            /// Constructs a NetEventArgs instance to carry a string.
            /// </summary>
            /// <param name="s">The string carried by an event.</param>
            public NetEventArgs(string s)
            {
                _s = s;
            }

            /// <summary>
            /// Gets the string carried by an event.
            /// </summary>
            public string Data
            {
                get { return _s; }
            }
        }
        #endregion
    }
}
