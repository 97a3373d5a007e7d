/*
 * Moves packet buffers over a TCP stream socket. Sends and receives loop on partial transfers
 * until a whole packet has gone out or come in. TryConnect closes any earlier socket, then pushes
 * the stored send and receive timeouts onto the new one, so values set while no socket was open
 * still take effect. ReceiveConnectReply uses a short fixed timeout for one reply, restores the
 * default afterwards and tells a timeout apart from other failures. Close marks the object closed
 * before closing the socket, so a receive that fails because of it reports a lost connection.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Packet transfer over a TCP/IP socket: a networked instrument, or the instrument simulator
    /// (Instrument.exe) listening on 127.0.0.1.
    /// </summary>
    class TCPInstrumentIO : IInstrumentIO
    {
        /// <summary>
        /// Null until the first successful TryConnect, and replaced on each later successful
        /// connect.
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// Set before the socket is closed so Receive can turn the resulting SocketException into
        /// ConnectionLost; cleared once a new socket is installed.
        /// </summary>
        private bool _isClosed;
        /// <summary>
        /// Kept even with no open socket, so TryConnect can apply it to the next socket.
        /// </summary>
        private int _sendTimeout;
        private int _receiveTimeout;

        public void Send(PacketBuffer packet)
        {
            // Socket.Send may accept fewer bytes than asked, so the send offset advances by each
            // count; for example 100 bytes sent as 60 then 40 takes two passes.
            while (packet.RemainingSendSize > 0)
                packet.UpdateSendOffset(_socket.Send(packet.Buffer, packet.SendOffset, packet.RemainingSendSize, SocketFlags.None));
        }

        [DebuggerNonUserCode]
        [DebuggerHidden]
        public void Receive(ReceivePacketBuffer packetBuffer)
        {
            try
            {
                // Each read asks for the bytes still missing at the current offset, and the loop
                // repeats until the buffer reports a full packet.
                while (!packetBuffer.IsFullPacketReceived())
                {
                    var count = _socket.Receive(packetBuffer.Buffer, packetBuffer.ReceiveOffset, packetBuffer.RemainingBytes, SocketFlags.None);
                    // Zero bytes means the other end closed the connection, e.g. the instrument rebooted.
                    if (count == 0)
                        throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                    packetBuffer.UpdateReceiveBuffer(count);
                }
            }
            catch (SocketException e)
            {
                // A socket closed by Close while receiving is a lost connection, not a failure.
                if (_isClosed)
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionLost);
                // Any other socket error, including a receive timeout, is wrapped;
                // ReceiveConnectReply looks for the SocketException as its inner exception to spot
                // a timeout.
                throw new InstrumentCommunicationException(e);
            }
        }

        /// <summary>
        /// Turns every exception from Receive into a false result and hands it back through the out
        /// parameter.
        /// </summary>
        public bool TryReceive(ReceivePacketBuffer packetBuffer, out Exception failureException)
        {
            try
            {
                Receive(packetBuffer);
                failureException = null;
                return true;
            }
            catch (Exception e)
            {
                failureException = e;
                return false;
            }
        }

        public bool ReceiveConnectReply(ReceivePacketBuffer packetBuffer)
        {
            try
            {
                // The finally block restores the configured default, not the previous value,
                // whether the reply arrives, times out or fails.
                ReceiveTimeout = GetConnectReplyTimeout();
                Exception failureException;
                if (TryReceive(packetBuffer, out failureException))
                    return true;

                // A timed-out wait is reported as false; every other failure is rethrown.
                if (failureException.InnerException is SocketException socketException && socketException.SocketErrorCode == SocketError.TimedOut)
                    return false;

                throw failureException;
            }
            finally
            {
                ReceiveTimeout = GetDefaultReceiveTimeout();
            }
        }

        public bool TryConnect(InstrumentAddress address, int timeoutMillis)
        {
            // Closing first also sets _isClosed, which stays true until the new socket is stored.
            Close();
            var endPoint = address.CreateIPEndPoint();
            // NoDelay turns off Nagle batching, so small packets are sent at once.
            var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            try
            {
                // The wait handle bounds the connect time by timeoutMillis; on timeout the new
                // socket is closed and false is returned.
                var result = socket.BeginConnect(endPoint, null, null);
                if (!result.AsyncWaitHandle.WaitOne(timeoutMillis))
                {
                    socket.Close();
                    return false;
                }
                // EndConnect throws a SocketException if the connection failed, which is caught
                // below and also gives false.
                socket.EndConnect(result);
            }
            catch (SocketException)
            {
                socket.Close();
                return false;
            }

            // Only a connected socket is stored; setting the timeouts through the properties now
            // copies the stored values onto it, since _isClosed is false.
            _socket = socket;
            _isClosed = false;
            SendTimeout = _sendTimeout;
            ReceiveTimeout = _receiveTimeout;
            return true;
        }

        /// <summary>
        /// The stream itself is reliable; only bytes left from an earlier attempt are dropped.
        /// </summary>
        public void ReSynchronize()
        {
            // Reads and discards what already sits in the receive buffer, 256 bytes at a time;
            // bytes that arrive after Available reaches zero stay in the socket.
            var scratch = new byte[256];
            while (_socket.Available > 0)
                _socket.Receive(scratch);
        }

        public void Close()
        {
            _isClosed = true;
            _socket?.Close();
        }

        /// <summary>
        /// Milliseconds; zero or less means no timeout.
        /// </summary>
        public int SendTimeout
        {
            get { return _sendTimeout; }
            set
            {
                _sendTimeout = value;
                if (_socket != null && !_isClosed)
                    _socket.SendTimeout = Math.Max(0, value);
            }
        }

        public int ReceiveTimeout
        {
            get { return _receiveTimeout; }
            set
            {
                _receiveTimeout = value;
                if (_socket != null && !_isClosed)
                    _socket.ReceiveTimeout = Math.Max(0, value);
            }
        }

        public byte MaxPendingAckPackets
        {
            get { return Settings.MaxPendingPackets; }
        }

        public int GetConnectReplyTimeout()
        {
            return 5000;
        }

        public int GetDefaultReceiveTimeout()
        {
            return Settings.Default.Communication.NetReceiveTimeout;
        }

        public int GetConnectSendTimeout()
        {
            return 5000;
        }

        public int GetDefaultSendTimeout()
        {
            return Settings.Default.Communication.NetSendTimeout;
        }

        public int SendPollInterval
        {
            get { return Settings.Default.Communication.NetSendPollInterval; }
        }

        public void ResetSend()
        { }
    }
}
