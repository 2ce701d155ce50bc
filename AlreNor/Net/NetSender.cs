using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace AlreNor.Net
{
    /// <summary>
    /// Client side: opens one TCP connection to a listener and writes UTF-8 strings to it.
    /// </summary>
    public class NetSender
    {
        #region Variables

        /// <summary>Client IP address.</summary>
        protected IPAddress _ip;
        /// <summary>Client port.</summary>
        protected int _port;
        /// <summary>Connected client.</summary>
        protected TcpClient _client;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a NetSender with default IP and port.
        /// </summary>
        public NetSender()
        {
            _ip = IPAddress.Parse("127.0.0.1");
            _port = 9079;
            _client = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the client IP address.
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
                    _ip = IPAddress.Parse(value);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    // the caller learns that the old address is kept
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the client port.
        /// </summary>
        public virtual int Port
        {
            get
            {
                return _port;
            }
            set
            {
                if (value > 0)
                {
                    _port = value;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the listener is connected.
        /// </summary>
        public virtual bool IsConnected
        {
            get
            {
                // Reports only that a client object exists; a close by the remote side is noticed
                // only when a Send fails.
                return _client != null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Connects to a NetListener.
        /// </summary>
        /// <returns>Returns true if connected.</returns>
        public virtual bool Connect()
        {
            if (IsConnected)
            {
                Disconnect();
            }

            bool connected = true;
            try
            {
                _client = new TcpClient();
                // Turns off Nagle's delay so each short message goes out at once rather than being
                // held to be combined.
                _client.NoDelay = true;
                // Blocks until the connection is made or fails.
                _client.Connect(_ip, _port);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                // A failed attempt leaves no client behind, so IsConnected stays false.
                _client?.Close();
                _client = null;
                connected = false;
            }
            return connected;
        }

        /// <summary>
        /// Disconnects the remote specified by _ip and _port.
        /// </summary>
        public virtual void Disconnect()
        {
            if (_client != null)
            {
                try
                {
                    // GetStream throws when the socket is not connected; the try lets Close still
                    // run.
                    _client.GetStream().Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                _client.Close();
                _client = null;
            }
        }

        /// <summary>
        /// Sends a message to the remote listener.
        /// </summary>
        /// <param name="msg">The string message to send.</param>
        /// <returns>Returns true if successful.</returns>
        public virtual bool Send(string msg)
        {
            bool sent = true;

            try
            {
                Byte[] binMsg = System.Text.Encoding.UTF8.GetBytes(msg);
                // With no connection _client is null, the call throws inside the try and Send
                // returns false.
                _client.GetStream().Write(binMsg, 0, binMsg.Length);
            }
            catch (SocketException se)
            {
                Console.WriteLine(se);
                sent = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                sent = false;
            }
            finally
            {
                // Any failed write drops the connection, so the caller must Connect again before
                // the next Send.
                if (!sent && _client != null)
                {
                	_client.Close();
                	_client = null;
                }
            }

            return sent;
        }
        #endregion
    }
}
