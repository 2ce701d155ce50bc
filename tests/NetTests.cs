using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlreNor.Net;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// NetSender, NetListener and WebSocketListener over loopback.
    /// </summary>
    public class NetTests
    {
        private class Sender : NetSender
        {
            /// <summary>
            /// Exposes the protected client so the test can read what the listener sends back.
            /// </summary>
            public NetworkStream Stream { get { return _client.GetStream(); } }
        }

        /// <summary>
        /// Ends the listening thread by closing the client's stream, which the thread then finds
        /// closed. Stop would end it with Thread.Abort, which now and then crashes Mono 6.8.
        /// </summary>
        private class Listener : NetListener
        {
            public Listener(Control owner) : base(owner) { }
            /// <summary>
            /// Polls every 10 ms until the listening thread has seen the closed stream and stopped.
            /// </summary>
            public void End() { _clientStream.Close(); while (IsListening) Thread.Sleep(10); }
        }

        private class WSListener : WebSocketListener
        {
            public WSListener(Control owner) : base(owner) { }
            public void End() { _clientStream.Close(); while (IsListening) Thread.Sleep(10); }
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port. Stopping the probe frees it for the
            // listener.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static byte[] ReadBytes(NetworkStream stream, int count)
        {
            // The 5 s timeout makes a missing reply fail the test with an IOException instead of
            // hanging.
            stream.ReadTimeout = 5000;
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                // Read may return fewer bytes than asked for, so it is repeated until count bytes
                // have arrived.
                read += stream.Read(buffer, read, count - read);
            }
            return buffer;
        }

        private static string Read(NetworkStream stream, int count)
        {
            return Encoding.UTF8.GetString(ReadBytes(stream, count));
        }

        [Fact]
        public void SenderReachesListenerAndListenerAnswers()
        {
            using (Form owner = new Form())
            {
                IntPtr handle = owner.Handle; // events arrive through the owner's BeginInvoke
                int port = FreePort();
                Listener listener = new Listener(owner);
                listener.IP = "127.0.0.1";
                listener.Port = port;
                List<string> received = new List<string>();
                int connects = 0;
                listener.NetDataEvent += (s, e) => received.Add(e.Data);
                listener.NetEvent += (s, e) => connects++;
                listener.Start();
                App.WaitFor(() => listener.IsListening);
                Thread.Sleep(200);

                Sender sender = new Sender();
                sender.IP = "127.0.0.1";
                sender.Port = port;
                Assert.True(sender.Connect());
                Assert.True(sender.Send("hello"));
                App.WaitFor(() => received.Count == 1 && connects == 1);
                Assert.Equal(new[] { "hello" }, received.ToArray());

                Assert.True(listener.Send("back"));
                // "back" is 4 bytes in UTF-8.
                Assert.Equal("back", Read(sender.Stream, 4));
                sender.Disconnect();
                Assert.False(sender.IsConnected);

                // Once the first sender has left, the listener takes the next one.
                Sender next = new Sender();
                next.Port = port;
                Assert.True(next.Connect());
                Assert.True(next.Send("again"));
                App.WaitFor(() => received.Count == 2);
                Assert.Equal(new[] { "hello", "again" }, received.ToArray());
                listener.End();
                // After End, Send returns false instead of throwing.
                Assert.False(listener.IsConnected);
                Assert.False(listener.Send("gone"));
                next.Disconnect();
            }
        }

        [Fact]
        public void WebSocketListenerShakesHandsDecodesAndFrames()
        {
            using (Form owner = new Form())
            {
                // The handle must exist before events can be passed to the owner.
                IntPtr handle = owner.Handle;
                int port = FreePort();
                WSListener listener = new WSListener(owner);
                listener.Port = port;
                List<string> received = new List<string>();
                listener.NetDataEvent += (s, e) => received.Add(e.Data);
                listener.Start();
                App.WaitFor(() => listener.IsListening);
                Thread.Sleep(200);

                // Opens a connection and shakes hands as a browser does.
                NetworkStream Connect(TcpClient client)
                {
                    client.Connect(IPAddress.Loopback, port);
                    NetworkStream stream = client.GetStream();
                    // The accept value is the Base64 SHA-1 of this key joined to the protocol's
                    // fixed GUID, so this key and the expected accept belong together.
                    byte[] hello = Encoding.UTF8.GetBytes("GET /chat HTTP/1.1\r\nHost: localhost\r\nUpgrade: websocket\r\n"
                        + "Connection: Upgrade\r\nSec-WebSocket-Key: dGhlIHNhbXBsZSBub25jZQ==\r\nSec-WebSocket-Version: 13\r\n\r\n");
                    stream.Write(hello, 0, hello.Length);
                    // The listener ends its answer's lines with Environment.NewLine, not "\r\n",
                    // so the expected text does the same.
                    string nl = Environment.NewLine;
                    string answer = "HTTP/1.1 101 Switching Protocols" + nl + "Connection: Upgrade" + nl + "Upgrade: websocket" + nl
                        + "Sec-WebSocket-Accept: s3pPLMBiTxaQ9kYGzzhZRbK+xOo=" + nl + nl;
                    Assert.Equal(answer, Read(stream, Encoding.UTF8.GetByteCount(answer)));
                    return stream;
                }

                // A masked frame from the client; opcode 1 is text, 9 a ping.
                byte[] Frame(int opcode, string text)
                {
                    // Frames from a client must be masked; any four bytes will do.
                    byte[] mask = { 0x37, 0xfa, 0x21, 0x3d };
                    byte[] payload = Encoding.UTF8.GetBytes(text);
                    // 2 header bytes + 4 mask bytes + payload. The length must fit the 7-bit
                    // field, so the text must be under 126 bytes.
                    byte[] frame = new byte[6 + payload.Length];
                    // 0x80 sets FIN: this frame is the whole message.
                    frame[0] = (byte)(0x80 | opcode);
                    // 0x80 here is the mask bit; the length takes the low 7 bits.
                    frame[1] = (byte)(0x80 | payload.Length);
                    Array.Copy(mask, 0, frame, 2, 4);
                    for (int i = 0; i < payload.Length; i++)
                    {
                        frame[6 + i] = (byte)(payload[i] ^ mask[i % 4]);
                    }
                    return frame;
                }

                using (TcpClient client = new TcpClient())
                {
                    NetworkStream stream = Connect(client);
                    // 11 = 6 + the 5 bytes of "Hello".
                    stream.Write(Frame(1, "Hello"), 0, 11);
                    App.WaitFor(() => received.Count == 1);
                    Assert.Equal(new[] { "Hello" }, received.ToArray());

                    // Two frames and a ping in one write, the second frame cut short.
                    byte[] frames = Frame(1, "Two").Concat(Frame(9, "p")).Concat(Frame(1, "World")).ToArray();
                    // Holding back the last 3 bytes makes the listener keep a partial frame until
                    // the rest arrives.
                    stream.Write(frames, 0, frames.Length - 3);
                    Thread.Sleep(200);
                    stream.Write(frames, frames.Length - 3, 3);
                    App.WaitFor(() => received.Count == 3);
                    // The ping frame "p" raises no data event.
                    Assert.Equal(new[] { "Hello", "Two", "World" }, received.ToArray());

                    Assert.True(listener.Send("Hi"));
                    // 0x81 is FIN plus the text opcode, followed by a length of 2.
                    Assert.Equal(new byte[] { 0x81, 2, (byte)'H', (byte)'i' }, ReadBytes(stream, 4));
                    Assert.True(listener.Send(new string('x', 300)));
                    // 300 exceeds 125, so the length byte is 126 and a 16-bit big-endian length
                    // follows: 0x012c = 300.
                    Assert.Equal(new byte[] { 0x81, 126, 0x01, 0x2c }, ReadBytes(stream, 4));
                }

                // Once the first client has closed, the listener takes the next one.
                using (TcpClient client = new TcpClient())
                {
                    NetworkStream stream = Connect(client);
                    stream.Write(Frame(1, "Again"), 0, 11);
                    App.WaitFor(() => received.Count == 4);
                    Assert.Equal("Again", received[3]);
                    // End runs while the client is still open, because it closes the listener's
                    // side of this connection.
                    listener.End();
                }
            }
        }
    }
}
