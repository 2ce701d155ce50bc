using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace AlreNor.Net
{
    /// <summary>
    /// Serves one WebSocket client at a time with the same thread and port handling as NetListener.
    /// Incoming masked frames are decoded and raised as strings; outgoing strings go out as single
    /// unmasked text frames.
    /// </summary>
    public class WebSocketListener : NetListener
    {
        /// <summary>
        /// Convenience event for general connections.
        /// </summary>
        public override event EventHandler NetEvent;

        /// <summary>
        /// Convenience NetEventArgs event for received strings.
        /// </summary>
        public override event NetEventHandler NetDataEvent;

        /// <summary>
        /// Construct a websocket-based NetListener.
        /// </summary>
        /// <param name="owner">The owning window.</param>
        public WebSocketListener(Control owner)
            : base(owner)
        { }

        /// <summary>
        /// Sends a message to the listener client.
        /// </summary>
        /// <param name="msg">The string message to send.</param>
        /// <returns>Returns true if successful.</returns>
        public override bool Send(string msg)
        {
            if (_clientStream == null)
            {
                return false; // can't say anything is sent yet
            }

            bool sent = true;
            try
            {
                // Whole-frame examples: 5 payload bytes give 81 05 and then the payload; 300 give
                // 81 7E 01 2C; 70000 give 81 7F 00 00 00 00 00 01 11 70.
                Byte[] binMsg = System.Text.Encoding.UTF8.GetBytes(msg);

                // Need to use a MemoryStream to construct a "websocket frame"
                MemoryStream ms = new MemoryStream();

                // Write the first byte:
                //  The "final message" flag (1 bit) means this is a complete
                //  message in a single frame, so that bit is set. This means
                //  the only other bits in the first byte are the opcode, the
                //  text message opcode is 0x01, so this byte is: 0x81
                ms.WriteByte(0x81);

                // Write the second byte:
                //  If the length of the message is less than 126 bytes, then the
                //  length of the message itself can be the message length and we
                //  just need one more byte.
                //
                //  If the length of message is greater than 125 bytes but less
                //  than 65,536 bytes (0x0000 to 0xFFFF) then we need 2 more bytes
                //  to hold the length.
                // 
                //  If the message is anything longer than 65,535 bytes, we need
                //  up to 8 more bytes to contain the length
                //
                // The second byte always starts with a zero bit (the "mask"
                // bit, which should always be 0 by the server) and the next
                // seven bits are the "payload length" code that specifies more
                // length bytes are needed
                if (binMsg.Length <= 125)
                {
                    // if length is less than 126, the length itself can be embedded in
                    // the second byte, and we're done
                    byte lenByte = (byte)binMsg.Length;
                    // Server frames carry no mask, so the top bit stays 0 and no masking key
                    // follows the length.
                    ms.WriteByte(lenByte);
                }
                else if (binMsg.Length <= UInt16.MaxValue)
                {
                    // payload of length 126 indicates that we should add 2 bytes to indicate the length...
                    byte lenByte = 126;
                    ms.WriteByte(lenByte);

                    // get the full 16 bits of the length, and write them out
                    // in "network byte order" (which is actually Big Endian
                    // so we're going to go through the bytes from most to
                    // least significant
                    UInt16 fullLength = (UInt16)binMsg.Length;
                    // i runs 1 then 0, writing the high byte first; 300 (0x012C) becomes 01 2C.
                    for (int i = 1; i >= 0; i--)
                    {
                        // shift the bits down and mask off the low byte
                        byte currentByte = (byte)((fullLength >> (i * 8)) & 255);
                        ms.WriteByte(currentByte);
                    }
                }
                else
                {
                    // payload of length 127 indicates that we should add 8 bytes 
                    // additional bytes to indicate the length...
                    byte lenByte = 127;
                    ms.WriteByte(lenByte);

                    // get the full 64 bits of the length, and write them out
                    // in "network byte order" (which is actually Big Endian
                    // so we're going to go through the bytes from most to
                    // least significant
                    UInt64 fullLength = (UInt64)binMsg.Length;
                    // Same for eight bytes; the top four are always 0 here because the length
                    // comes from an int.
                    for (int i = 7; i >= 0; i--)
                    {
                        // shift the bits down and mask off the low byte
                        byte currentByte = (byte)((fullLength >> (i * 8)) & 255);
                        ms.WriteByte(currentByte);
                    }
                }

                // and now append the bytes of the strings
                ms.Write(binMsg, 0, binMsg.Length);

                // write out the finished frame
                byte[] wsMessage = ms.ToArray();
                // The header and the payload go out in a single Write.
                _clientStream.Write(wsMessage, 0, wsMessage.Length);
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

            return sent;
        }

        /// <summary>
        /// Thread function for listening to remote connections.
        /// </summary>
        protected override void ThreadListen()
        {
            try
            {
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
                        Thread.Sleep(0);
                    }

                    // create a byte bucket the size of the expected response
                    Byte[] msgByteArray = new Byte[tcpClient.Available];
                    // a string to hold the string value of incoming bytes
                    string msgString = String.Empty;
                    // index of last read
                    int read = 0;
                    // received frame bytes not yet decoded, the start of a frame cut short
                    Byte[] frames = new Byte[0];

                    // read the incoming bytes until none remain in the stream
                    // read() returns 0 when no more bytes remain to be read
                    while ((read = _clientStream.Read(msgByteArray, 0, msgByteArray.Length)) != 0)
                    {
                        // get a string from the byte array using UTF8 encoding
                        msgString = System.Text.Encoding.UTF8.GetString(msgByteArray, 0, read);

                        // if this is the start of the connection (a GET)...
                        if (new Regex("^GET").IsMatch(msgString))
                        {
                            // do the WebSocket handshake
                            Byte[] responseBytes = Encoding.UTF8.GetBytes("HTTP/1.1 101 Switching Protocols" + Environment.NewLine
                                + "Connection: Upgrade" + Environment.NewLine
                                + "Upgrade: websocket" + Environment.NewLine
                                + "Sec-WebSocket-Accept: " + Convert.ToBase64String(
                                    SHA1.Create().ComputeHash(
                                        Encoding.UTF8.GetBytes(
                                            new Regex("Sec-WebSocket-Key: (.*)").Match(msgString).Groups[1].Value.Trim() + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11"
                                        )
                                    )
                                ) + Environment.NewLine
                                + Environment.NewLine);

                            // This read must hold the whole request, including the key line. The
                            // key is trimmed because the captured text runs to the line feed and
                            // still ends in the carriage return. The accept value is the Base64 of
                            // SHA-1 over the key with the fixed WebSocket value appended; the
                            // client checks it.
                            _clientStream.Write(responseBytes, 0, responseBytes.Length);
                        }
                        else
                        {
                            // a read may hold several frames and end inside one, so the bytes are
                            // added to those kept and each whole frame is taken in turn
                            int kept = frames.Length;
                            // frames lives for the whole connection. For example, 3 bytes kept
                            // from a cut frame plus a 10-byte read give 13 bytes to decode from
                            // the start.
                            Array.Resize(ref frames, kept + read);
                            Array.Copy(msgByteArray, 0, frames, kept, read);
                            int frameLength;

                            // decode the WebSocket message
                            while ((msgString = DecodeMessage(frames, out frameLength)) != null)
                            {
                                // control frames (opcodes 8 to 15: close, ping, pong) carry no data
                                bool isData = (frames[0] & 0x08) == 0;
                                // isData had to be read before this line, because after the skip
                                // frames[0] belongs to the next frame.
                                frames = frames.Skip(frameLength).ToArray();
                                // Text, binary and continuation frames all count as data. Their
                                // payload is passed on as UTF-8 text, and each fragment raises its
                                // own event.
                                if (!isData)
                                {
                                    // Close, ping and pong frames are dropped here and raise no
                                    // event.
                                    continue;
                                }

                                // if a general connect is observed, fire event
                                if (NetEvent != null)
                                {
                                    // Fires once per data frame, not once per connection.
                                    _owner.BeginInvoke(NetEvent);
                                }

                                // if a packet is received, fire packet string event
                                if (NetDataEvent != null)
                                {
                                    _owner.BeginInvoke(NetDataEvent, this, new NetEventArgs(msgString));
                                }
                            }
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
                    // Any partial frame left over is dropped with the connection, since frames is
                    // created anew for each client.
                    _clientStream = null;
                }
            }
            catch (ThreadAbortException tae)
            {
                Console.WriteLine("ThreadAbortException: {0}", tae);
            }
            catch (SocketException se)
            {
                Console.WriteLine("SocketException: {0}", se);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e);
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
                    _server.Stop();
                    _server = null;
                }
            }
        }

        /// <summary>
        /// Decode a WebSocket message.
        /// </summary>
        /// <param name="buffer">A byte buffer that starts with a frame.</param>
        /// <param name="frameLength">The length of the whole frame.</param>
        /// <returns>Returns the decoded string, or null while the buffer holds no whole frame.</returns>
        private string DecodeMessage(Byte[] buffer, out int frameLength)
        {
            // Decodes only the first frame in buffer and reads nothing past frameLength. Client
            // frames are taken to be masked, so four key bytes always follow the length.
            byte[] key = new byte[4];
            Byte[] encoded;
            frameLength = 0;

            // Fewer than two bytes cannot hold the header.
            if (buffer == null || buffer.Length < 2)
            {
                return null;
            }

            // The low seven bits of the second byte; the mask bit is dropped. The values 126 and
            // 127 are codes for a 16- or 64-bit length that follows.
            ulong actualLength = buffer[1] & (uint)127;
            // lenbytes counts the header bytes before the key: 2, or 2 + 2 = 4, or 2 + 8 = 10.
            int lenbytes = 2;

            if (actualLength == 126)
            {
                lenbytes = 4;
            }
            else if (actualLength == 127)
            {
                lenbytes = 10;
            }

            // The extended length and the key must both be present before any of them is read.
            if (buffer.Length < lenbytes + 4)
            {
                return null;
            }

            // the longer lengths follow in network byte order (most significant byte first)
            for (int i = 2; i < lenbytes; i++)
            {
                // The first step starts from 0, dropping the 126 or 127 code. Bytes 01 2C give
                // 0x012C = 300.
                actualLength = (i == 2 ? 0 : actualLength << 8) | buffer[i];
            }
            // Waits for the whole payload. The left side is never negative after the check above,
            // and the comparison is made in ulong so a huge declared length cannot wrap.
            if ((ulong)(buffer.Length - lenbytes - 4) < actualLength)
            {
                return null;
            }
            // A 300-byte payload with a 16-bit length makes 4 + 4 + 300 = 308 bytes.
            frameLength = lenbytes + 4 + (int)actualLength;

            Array.Copy(buffer, lenbytes, key, 0, 4);
            encoded = new byte[actualLength];
            Array.Copy(buffer, lenbytes + 4, encoded, 0, encoded.Length);

            Byte[] decoded = new byte[encoded.Length];
            for (int i = 0; i < encoded.Length; i++)
            {
                // Each payload byte is XORed with key byte i mod 4, so payload byte 5 uses key
                // byte 1.
                decoded[i] = (Byte)(encoded[i] ^ key[i % 4]);
            }
            // A zero-length payload gives an empty string, not null, so an empty frame still
            // counts as a message.
            return System.Text.Encoding.UTF8.GetString(decoded);
        }
    }
}
