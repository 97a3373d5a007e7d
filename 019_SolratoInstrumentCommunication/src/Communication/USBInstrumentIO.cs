/*
 * Moves packet buffers through a WinUSB device, looping on partial writes and reads until a whole
 * packet is done. Receive lets device errors propagate. TryReceive instead uses the device's
 * non-throwing read and returns the failure it reports. ReceiveConnectReply relies on that failure
 * being a TimeoutException to tell a missing reply from an error. Timeouts are kept in fields and
 * written to the pipes only while the device is open, so TryConnect reapplies them after opening.
 */
using System;
using System.Diagnostics;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Packet transfer over the instrument's WinUSB bulk pipes.
    /// </summary>
    class USBInstrumentIO : IInstrumentIO
    {
        /// <summary>
        /// One device object lives as long as this instance; TryConnect and Close reopen and close
        /// it rather than replace it.
        /// </summary>
        private readonly WinUsbDevice _device = new WinUsbDevice();
        private int _sendTimeout;
        private int _receiveTimeout;

        public void Send(PacketBuffer packet)
        {
            // Write may move fewer bytes than asked, so the send offset advances by each count
            // until nothing remains.
            while (packet.RemainingSendSize > 0)
                packet.UpdateSendOffset(_device.Write(packet.Buffer, packet.SendOffset, packet.RemainingSendSize));
        }

        [DebuggerNonUserCode]
        [DebuggerHidden]
        public void Receive(ReceivePacketBuffer packetBuffer)
        {
            // Each count from Read advances the receive offset until a full packet is in;
            // exceptions from the device are not caught here.
            while (!packetBuffer.IsFullPacketReceived())
                packetBuffer.UpdateReceiveBuffer(_device.Read(packetBuffer.Buffer, packetBuffer.ReceiveOffset, packetBuffer.RemainingBytes));
        }

        /// <summary>
        /// A read timeout comes back as TimeoutException.
        /// </summary>
        public bool TryReceive(ReceivePacketBuffer packetBuffer, out Exception failureException)
        {
            try
            {
                while (!packetBuffer.IsFullPacketReceived())
                {
                    int bytesRead;
                    // On false, TryRead has already assigned failureException through its out
                    // parameter, and it is returned unchanged.
                    if (!_device.TryRead(packetBuffer.Buffer, packetBuffer.ReceiveOffset, packetBuffer.RemainingBytes, out bytesRead, out failureException))
                        return false;
                    packetBuffer.UpdateReceiveBuffer(bytesRead);
                }
                failureException = null;
                return true;
            }
            catch (Exception e)
            {
                // Exceptions thrown by the buffer or device outside TryRead's own handling are
                // also returned, not thrown.
                failureException = e;
                return false;
            }
        }

        public bool ReceiveConnectReply(ReceivePacketBuffer packetBuffer)
        {
            try
            {
                // The reply gets a fixed 4000 ms read timeout; the finally block restores the
                // configured default, not the previous value.
                ReceiveTimeout = GetConnectReplyTimeout();
                Exception failureException;
                if (TryReceive(packetBuffer, out failureException))
                    return true;

                // Only a TimeoutException counts as no reply; anything else is rethrown.
                if (failureException is TimeoutException)
                    return false;

                throw failureException;
            }
            finally
            {
                ReceiveTimeout = GetDefaultReceiveTimeout();
            }
        }

        /// <summary>
        /// The USB port number of the address is the zero-based index of the device.
        /// </summary>
        public bool TryConnect(InstrumentAddress address, int timeoutMillis)
        {
            // Closing first lets a reconnect reopen the same device object.
            _device.Close();
            if (!_device.TryOpen(address.PortNumber))
                return false;

            try
            {
                // The write pipe takes the timeout passed in, which also becomes the stored send
                // timeout; the read pipe gets the stored receive timeout.
                SendTimeout = timeoutMillis;
                ReceiveTimeout = _receiveTimeout;
            }
            catch (InstrumentCommunicationException)
            {
                // If a pipe timeout cannot be set, the device is closed and the connect counts as
                // failed.
                _device.Close();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops whatever is waiting in the read pipe.
        /// </summary>
        public void ReSynchronize()
        {
            _device.Clear(UsbPipeType.Read);
        }

        public void Close()
        {
            _device.Close();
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
                if (_device.IsOpen)
                    _device.SetTimeout(UsbPipeType.Write, (uint)Math.Max(0, value));
            }
        }

        public int ReceiveTimeout
        {
            get { return _receiveTimeout; }
            set
            {
                _receiveTimeout = value;
                if (_device.IsOpen)
                    _device.SetTimeout(UsbPipeType.Read, (uint)Math.Max(0, value));
            }
        }

        public byte MaxPendingAckPackets
        {
            get { return Settings.MaxPendingPackets; }
        }

        public int GetConnectReplyTimeout()
        {
            return 4000;
        }

        public int GetDefaultReceiveTimeout()
        {
            return Settings.Default.Communication.UsbReceiveTimeout;
        }

        public int GetConnectSendTimeout()
        {
            return 5000;
        }

        public int GetDefaultSendTimeout()
        {
            return Settings.Default.Communication.UsbSendTimeout;
        }

        public int SendPollInterval
        {
            get { return Settings.Default.Communication.UsbSendPollInterval; }
        }

        public void ResetSend()
        { }
    }
}
