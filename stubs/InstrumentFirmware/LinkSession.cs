// Stand-in for the instrument's simulator firmware (Instrument.exe): the server end of one link connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace InstrumentFirmware
{
    /// <summary>
    /// Packets are a 12-byte header (magic 0x01020304, link id, type, client counter, server counter,
    /// 0, data length; byte order told by the magic) and at most 2036 data bytes, text in UTF-16LE.
    /// Filler bytes 0x49 between packets are skipped. Every packet sent carries the last client
    /// counter received as its acknowledgement and numbers itself in the server counter, except ACK.
    /// Each command runs on its own thread, so links run side by side; a kill aborts the link's command.
    /// </summary>
    internal sealed class LinkSession
    {
        private const byte Filler = 0x49;
        private const byte CptConnect = 0x01, SptConnectAccept = 0x02, CptPoll = 0x11, CptStartCommand = 0x12, CptKill = 0x13;
        private const byte SptAck = 0x40, SptStdout = 0x42, SptExitCode = 0x43;
        private const uint SfNewConnection = 0x01, SfSimulator = 0x08, SfSafeBoot = 1 << 16, SfStartFailure = 1 << 17;

        private static int _connectionCount;
        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly Firmware _firmware;
        private readonly object _sendLock = new object();
        private readonly Dictionary<int, CancellationTokenSource> _commands = new Dictionary<int, CancellationTokenSource>();
        private byte _clientCounter;
        private byte _serverCounter;

        public LinkSession(TcpClient client, Firmware firmware)
        {
            _client = client;
            _stream = client.GetStream();
            _firmware = firmware;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    int first;
                    do
                    {
                        first = _stream.ReadByte();
                        if (first < 0)
                            return;
                    } while (first == Filler);
                    var header = new byte[12];
                    header[0] = (byte)first;
                    Read(header, 1, 11);
                    var bigEndian = header[0] == 1;
                    var linkId = bigEndian ? header[4] << 8 | header[5] : header[5] << 8 | header[4];
                    var data = new byte[bigEndian ? header[10] << 8 | header[11] : header[11] << 8 | header[10]];
                    Read(data, 0, data.Length);
                    lock (_sendLock)
                        _clientCounter = header[7];

                    switch (header[6])
                    {
                        case CptConnect:
                            Send(SptConnectAccept, 0, AcceptData());
                            break;
                        case CptPoll:
                            Send(SptAck, 0, new byte[0]);
                            break;
                        case CptStartCommand:
                            Start(linkId, Encoding.Unicode.GetString(data));
                            break;
                        case CptKill:
                            lock (_commands)
                                if (_commands.TryGetValue(linkId, out var command))
                                    command.Cancel();
                            break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // The client closed the connection.
            }
            finally
            {
                lock (_commands)
                    foreach (var command in _commands.Values)
                        command.Cancel();
                _client.Close();
            }
        }

        private void Read(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                var read = _stream.Read(buffer, offset, count);
                if (read == 0)
                    throw new EndOfStreamException();
                offset += read;
                count -= read;
            }
        }

        private void Start(int linkId, string commandLine)
        {
            var cancel = new CancellationTokenSource();
            lock (_commands)
                _commands[linkId] = cancel;
            new Thread(() =>
            {
                try
                {
                    var exitCode = _firmware.Run(commandLine, line => Send(SptStdout, linkId, Encoding.Unicode.GetBytes(line)), cancel.Token);
                    lock (_commands)
                        if (_commands.TryGetValue(linkId, out var current) && current == cancel)
                            _commands.Remove(linkId);
                    Send(SptExitCode, linkId, Encoding.Unicode.GetBytes(exitCode));
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                    // The connection is gone; nobody waits for this answer any more.
                }
            }) { IsBackground = true }.Start();
        }

        private void Send(byte type, int linkId, byte[] data)
        {
            lock (_sendLock)
            {
                if (type != SptAck)
                    _serverCounter++;
                var packet = new byte[12 + data.Length];
                new byte[] { 1, 2, 3, 4, (byte)(linkId >> 8), (byte)linkId, type, _clientCounter, _serverCounter, 0, (byte)(data.Length >> 8), (byte)data.Length }.CopyTo(packet, 0);
                data.CopyTo(packet, 12);
                _stream.Write(packet, 0, packet.Length);
            }
        }

        /// <summary>
        /// Protocol version 2, 16 pending packets, connection id, state flags, instrument id, 32
        /// chars instrument type, MAC, 32 chars firmware type, product version, 22 unused bytes.
        /// </summary>
        private byte[] AcceptData()
        {
            var flags = SfNewConnection | SfSimulator;
            if (_firmware.SafeBoot)
                flags |= SfSafeBoot;
            if (!string.IsNullOrWhiteSpace(_firmware.GetStatus("StartupExitCodes")))
                flags |= SfStartFailure;
            uint.TryParse(_firmware.GetConfig("[Config]InstrumentId"), out var instrumentId);

            var data = new MemoryStream();
            void BigEndian(long value, int size)
            {
                for (var shift = (size - 1) * 8; shift >= 0; shift -= 8)
                    data.WriteByte((byte)(value >> shift));
            }
            void Text(string value)
            {
                var bytes = Encoding.Unicode.GetBytes((value ?? "").PadRight(32, '\0').Substring(0, 32));
                data.Write(bytes, 0, bytes.Length);
            }
            BigEndian(2, 2);
            BigEndian(16, 2);
            BigEndian(Interlocked.Increment(ref _connectionCount), 4);
            BigEndian(flags, 4);
            BigEndian(instrumentId, 4);
            Text(_firmware.GetStatus("InstrumentType"));
            data.Write(new byte[6], 0, 6);
            Text("Windows");
            var version = _firmware.Version;
            foreach (var part in new[] { version.Major, version.Minor, version.Build, version.Revision })
                BigEndian(part, 2);
            data.Write(new byte[22], 0, 22);
            return data.ToArray();
        }
    }
}
