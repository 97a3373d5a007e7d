/*
 * Carries instrument packets over a serial port. TryConnect opens either the numbered COM port
 * from the address or, for a COM* wildcard, the next port that opens from a queue shared by all
 * instances. ReceiveConnectReply then waits for the instrument's reply, and on success records
 * that port so the next wildcard connect tries it first. Send writes the whole remaining packet at
 * once, and the receive methods read until the packet buffer reports a complete packet, with the
 * port's timeouts turning silence into TimeoutException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace Solrato.InstrumentCommunication.Communication
{
    class SerialInstrumentIO : IInstrumentIO
    {
        // ReSharper disable once InconsistentNaming
        private SerialPort _serialPort = new SerialPort();
        private string _currentPortName;

        public void Send(PacketBuffer packet)
        {
            // Set on every send so a changed SendTimeout takes effect. Write blocks until all
            // bytes are accepted or throws TimeoutException, which is why the whole remaining size
            // is then marked as sent.
            _serialPort.WriteTimeout = SendTimeout;
            _serialPort.Write(packet.Buffer, packet.SendOffset, packet.RemainingSendSize);
            packet.UpdateSendOffset(packet.RemainingSendSize);
        }

        private void ReadAllAvailableData(ReceivePacketBuffer toBuffer)
        {
            // Asks for what is already buffered, capped by the space left in the packet. When
            // nothing is buffered it asks for one byte, so Read blocks until data arrives or
            // ReadTimeout expires. Example: with 300 bytes buffered and 64 left it reads at most
            // 64. Read may return fewer bytes than asked, so the offset advances by readCount.
            var toReadCount = Math.Min(_serialPort.BytesToRead, toBuffer.RemainingBytes);
            if (toReadCount == 0)
                toReadCount = 1;

            var readCount = _serialPort.Read(toBuffer.Buffer, toBuffer.ReceiveOffset, toReadCount);
            toBuffer.UpdateReceiveBuffer(readCount);
        }

        [DebuggerNonUserCode]
        [DebuggerHidden]
        public void Receive(ReceivePacketBuffer packetBuffer)
        {
            Debug.WriteLine(@"Receive");

            try
            {
                _serialPort.ReadTimeout = ReceiveTimeout;

                // Any read exception, a timeout included, leaves the loop and propagates; the
                // finally still signals the event.
                while (!packetBuffer.IsFullPacketReceived())
                    ReadAllAvailableData(packetBuffer);
            }
            finally
            {
                _gotResponseEvent.Set();
                Debug.WriteLine(@"-Receive");
            }
        }

        /// <summary>
        /// Runs the same loop as Receive, but hands the exception back through failureException
        /// with a false result instead of throwing it.
        /// </summary>
        public bool TryReceive(ReceivePacketBuffer packetBuffer, out Exception failureException)
        {
            Debug.WriteLine(@"TryReceive");

            try
            {
                _serialPort.ReadTimeout = ReceiveTimeout;

                while (!packetBuffer.IsFullPacketReceived())
                    ReadAllAvailableData(packetBuffer);

                _gotResponseEvent.Set();
                failureException = null;
                return true;
            }
            catch (Exception e)
            {
                failureException = e;
                return false;
            }
            finally
            {
                _gotResponseEvent.Set();
                Debug.WriteLine(@"-TryReceive");
            }
        }

        /// <summary>
        /// Uses a fixed 4000 ms read timeout for up to three attempts. Any failure other than a
        /// timeout is rethrown at once, and three timeouts in a row return false. The finally
        /// restores the default receive timeout on every path.
        /// </summary>
        public bool ReceiveConnectReply(ReceivePacketBuffer packetBuffer)
        {
            Debug.WriteLine(@"ReceiveConnectReply");

            try
            {
                ReceiveTimeout = GetConnectReplyTimeout();

                Exception failureException = null;
                //explicitly try several times, in case garbage is on the line
                for (int i = 0; i < 3; i++)
                {
                    if (TryReceive(packetBuffer, out failureException))
                    {
                        ReceiveTimeout = 500;
                        //remember where successful connection happened
                        _foundWildcardPortName_st = _currentPortName;
                        return true;
                    }

                    if (failureException is TimeoutException == false)
                        throw failureException;
                }

                if (failureException is TimeoutException)
                    return false;

                throw failureException;
            }
            finally
            {
                ReceiveTimeout = GetDefaultReceiveTimeout();
                Debug.WriteLine(@"-ReceiveConnectReply");
            }
        }

        /// <summary>
        /// The system-reported names come before the fixed COM names, so the same port can appear
        /// twice and be tried again. Example: with only COM3 reported, the queue holds 21 names.
        /// </summary>
        private Queue<string> BuildWildcardPortQueue()
        {
            // make a list of all possible valid serial ports on the computer, COM0 ... COM19
            var queue = new Queue<string>(SerialPort.GetPortNames());
            for (var i = 0; i < 20; ++i)
                queue.Enqueue(string.Format(CultureInfo.InvariantCulture, @"COM{0}", i));

            return queue;
        }

        /// <summary>
        /// Closes any open port, then replaces it with a fresh 8-N-1 port without handshaking,
        /// whose driver buffers are twice the maximum packet data size. Any exception from creating
        /// or opening it yields false.
        /// </summary>
        public bool TryOpenComPort(InstrumentAddress address, string portName)
        {
            if (_serialPort.IsOpen)
                _serialPort.Close();

            try
            {
                _serialPort = new SerialPort(portName, address.BaudRate, Parity.None, 8, StopBits.One)
                    {
                        Handshake = Handshake.None,
                        ReadBufferSize = Communication.PacketBuffer.MaxPacketDataSize*2,
                        WriteBufferSize = Communication.PacketBuffer.MaxPacketDataSize*2
                    };
                _serialPort.Open();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Static state shared by all instances: the queue is drained across calls, so successive
        /// wildcard connects continue with untried ports rather than starting over.
        /// </summary>
        static Queue<string> _wildcardPorts_st = new Queue<string>(30);
        static string _foundWildcardPortName_st = null;
        static readonly object _wildcardPortsLock_st = new object();

        private bool TryGetAndConnectValidWildcardPortName(InstrumentAddress address, out string portName)
        {
            // The lock is on a dedicated object, so the queue can be reassigned below safely.
            lock (_wildcardPortsLock_st)
            {
                // build the list when it is used up
                if (_wildcardPorts_st == null || _wildcardPorts_st.Count <= 0)
                    _wildcardPorts_st = BuildWildcardPortQueue();

                if (!string.IsNullOrWhiteSpace(_foundWildcardPortName_st))
                {
                    portName = _foundWildcardPortName_st;
                    if (TryOpenComPort(address, portName))
                        return true;

                    // The remembered port no longer opens, so it is forgotten and the queue is
                    // searched instead.
                    _foundWildcardPortName_st = null;
                }

                //iterate through the remaining COM port names
                while (_wildcardPorts_st.Count > 0)
                {
                    //get next port id to try
                    portName = _wildcardPorts_st.Dequeue();

                    //try to connect
                    if (TryOpenComPort(address, portName))
                        return true;
                }

                portName = null;
                return false;
            }
        }

        public bool TryConnect(InstrumentAddress address, int timeoutMillis)
        {
            Debug.WriteLine(@"TryConnect");

            if (_serialPort.IsOpen)
                _serialPort.Close();

            // wildcard port name, search for a port that can be opened
            if (address.PortNameOrIPAddress.StartsWith(@"COM*", StringComparison.OrdinalIgnoreCase))
            {
                string comPortName;

                if (TryGetAndConnectValidWildcardPortName(address, out comPortName) == false)
                    return false;

                _currentPortName = comPortName;
            }
            else
            {
                // A specific address uses its port number; for example, port number 3 gives COM3.
                _currentPortName = string.Format(CultureInfo.InvariantCulture, @"COM{0}", address.PortNumber);
                if (TryOpenComPort(address, _currentPortName) == false)
                    return false;
            }
                
            _gotResponseEvent.Set();
            Debug.WriteLine(@"-TryConnect");
            return true;
        }

        private void FlushOldData()
        {
            _serialPort.DiscardInBuffer();
            _serialPort.DiscardOutBuffer();
        }

        /// <summary>
        /// try to reconnect without changing any state
        /// </summary>
        public void ReSynchronize()
        {
            Debug.WriteLine(@"ReSynchronize");

            // Clears any break condition and drops stale buffered bytes before the filler is
            // written.
            _serialPort.BreakState = false;
            FlushOldData();

            var buf = new byte[128];
            for (uint i = 0; i < buf.Length; i++)
                buf[i] = (byte) 'Z';

            // Writes blocks of 128 'Z' bytes, MaxPacketDataSize*2/128/4 + 1 of them with integer
            // division, pausing 10 ms after each. For a MaxPacketDataSize of 1024 that is 5
            // blocks, 640 bytes. Input that arrives meanwhile is discarded afterwards.
            for (var i = 0u; i <= PacketBuffer.MaxPacketDataSize*2/buf.Length/4; i++)
            {
                int count = buf.Length;
                int offset = 0;
                _serialPort.Write(buf, offset, count);
                Thread.Sleep(10);
            }

            _serialPort.DiscardInBuffer();

            Debug.WriteLine(@"-ReSynchronize");
        }

        public void Close()
        {
            if (_serialPort.IsOpen)
                _serialPort.Close();
        }

        /// <summary>
        /// Starts signaled and is set again after each connect and receive; an AutoResetEvent holds
        /// a single signal however many times it is set.
        /// </summary>
        private readonly AutoResetEvent _gotResponseEvent = new AutoResetEvent(true);
        public int SendTimeout { get; set; }
        public int ReceiveTimeout { get; set; }

        /// <summary>
        /// max packets that can be received before client sends ack
        /// </summary>
        public byte MaxPendingAckPackets
        {
            get { return 4; }
        }

        /// <summary>
        /// The connect timeouts are fixed values in milliseconds, while the default timeouts come
        /// from settings.
        /// </summary>
        public int GetConnectReplyTimeout()
        {
            return 4000;
        }

        public int GetDefaultReceiveTimeout()
        {
            return Settings.Default.Communication.SerialReceiveTimeout;
        }

        public int GetConnectSendTimeout()
        {
            return 5000;
        }

        public int GetDefaultSendTimeout()
        {
            return Settings.Default.Communication.SerialSendTimeout;
        }

        public int SendPollInterval
        {
            get { return Settings.Default.Communication.SerialSendPollInterval; }
        }

        /// <summary>
        /// Nothing to reset, because Send keeps no state between calls.
        /// </summary>
        public void ResetSend()
        { }

        public void Dispose()
        {
            if (_serialPort != null && _serialPort.IsOpen == true)
                _serialPort.Close();
            _gotResponseEvent.Dispose();
        }
    }
}
