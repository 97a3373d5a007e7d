/*
 * Exercises the instrument communication layer with in-memory data, temporary files and folders,
 * and a real socket on the loopback interface. Packet tests copy the bytes a sending buffer
 * prepared straight into a receive buffer, as a stream socket would deliver them, and read the
 * fields back. Parsing and decoding tests feed literal text or small list files and check each
 * field. Files and folders are removed in finally blocks, so no test depends on another's
 * leftovers. The last test connects a real InstrumentLink to FakeSimulatorFirmware, a listener
 * thread that reads and writes the 12-byte header layout shown in its Run and Send methods.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.Communication;
using Solrato.InstrumentCommunication.Deployment;
using Xunit;

namespace Solrato.Tests.InstrumentCommunication
{
    public class InstrumentCommunicationTests
    {
        /// <summary>
        /// Copies a prepared packet's unsent bytes (RemainingSendSize bytes from SendOffset) into
        /// the receiver's free space at ReceiveOffset, then reports the count so the receiver
        /// advances its fill level. Calling it twice puts the second packet directly after the
        /// first.
        /// </summary>
        private static void Feed(ReceivePacketBuffer receiver, PacketBuffer packet)
        {
            var count = packet.RemainingSendSize;
            Array.Copy(packet.Buffer, packet.SendOffset, receiver.Buffer, receiver.ReceiveOffset, count);
            receiver.UpdateReceiveBuffer(count);
        }

        [Fact]
        public void PacketFramingRoundTripsThroughReceiveBufferIncludingPadding()
        {
            // Link id 7 goes into the header, and the receiver must report it back as LinkId.
            var command = new PacketBuffer(PacketType.CPT_STARTCOMMAND, 7);
            command.AddText("ver -a");
            // The test expects the first argument back as LastAcknowledgedClientCounter (3) and
            // the second as LastReceivedServerCounter (9).
            command.PrepareToSend(3, 9);
            // Padding grows the packet to a multiple of 64 bytes. The checks after
            // RemovePacketFromBuffer only pass if the receiver skips this padding and finds the
            // poll packet right after it.
            command.PadPacketSizeToMultipleOf(64);
            var poll = new PacketBuffer(PacketType.CPT_POLL, 0);
            poll.PrepareToSend(4, 9);

            var receiver = new ReceivePacketBuffer();
            Feed(receiver, command);
            Feed(receiver, poll);

            Assert.True(receiver.IsFullPacketReceived());
            Assert.Equal(PacketType.CPT_STARTCOMMAND, receiver.Header.type);
            Assert.Equal(7, receiver.LinkId);
            Assert.Equal(3, receiver.LastAcknowledgedClientCounter);
            Assert.Equal(9, receiver.LastReceivedServerCounter);
            Assert.True(receiver.TryGetPacketText(out var text));
            Assert.Equal("ver -a", text);

            // Both packets sit in one buffer, but only the first is reported until it is removed.
            receiver.RemovePacketFromBuffer();
            Assert.True(receiver.IsFullPacketReceived());
            Assert.Equal(PacketType.CPT_POLL, receiver.Header.type);
            Assert.Equal(4, receiver.LastAcknowledgedClientCounter);
        }

        [Fact]
        public void ReceiveBufferRejectsStreamOutOfSync()
        {
            var receiver = new ReceivePacketBuffer();
            var garbage = Encoding.ASCII.GetBytes("this is not a packet header");
            Array.Copy(garbage, receiver.Buffer, garbage.Length);
            receiver.UpdateReceiveBuffer(garbage.Length);

            // IsFullPacketReceived is expected to throw, rather than return false, when the bytes
            // at the buffer start don't carry the packet key. The exception's Type names the
            // reason.
            var ex = Assert.Throws<InstrumentCommunicationException>(() => receiver.IsFullPacketReceived());
            Assert.Equal(InstrumentCommunicationExitCodes.InvalidPacketMagicKey, ex.Type);
        }

        /// <summary>
        /// Replies have one to three colon-separated parts. With two parts, as in 65000:202, they
        /// are command and error, and the library is 0. With three parts they are command, library
        /// and error. The error may be hex with a 0x prefix, so 0x13f gives 319. The all-zero reply
        /// is the only row here with IsError false.
        /// </summary>
        [Theory]
        [InlineData("0", 0, 0, 0u, false)]
        [InlineData("65000:202", 65000, 0, 202u, true)]
        [InlineData("73:0:409", 73, 0, 409u, true)]
        [InlineData("1:2:0x13f", 1, 2, 0x13fu, true)]
        public void ParsesExitCodeRepliedByInstrument(string text, int command, int library, uint error, bool isError)
        {
            Assert.True(ExitCode.TryParse(text, out var exitCode));
            Assert.Equal(command, exitCode.CommandId);
            Assert.Equal(library, exitCode.LibraryId);
            Assert.Equal(error, exitCode.ErrorCode);
            Assert.Equal(isError, exitCode.IsError);
        }

        [Theory]
        [InlineData("1:2:3:4")]
        [InlineData("abc")]
        public void RejectsMalformedExitCode(string text)
        {
            // Four parts and non-numeric text both make TryParse return false instead of throwing.
            Assert.False(ExitCode.TryParse(text, out _));
        }

        [Fact]
        public void DecodesExitCodeFromInstrumentExitCodeList()
        {
            var listFile = Path.GetTempFileName();
            try
            {
                // A Command header gives a name, then an id, and is followed by a Part line and by
                // lines of command:library:error plus a description. A LibraryId header names
                // library 5, and the * in the command place lets that line match command 73 as
                // well.
                File.WriteAllText(listFile, "Command: Pump 73\r\nPart: Fluidics\r\nDescription: Pump control\r\n73:0:409 Pump stalled\r\nLibraryId: LID_Motor 5\r\n*:5:12 Motor overheated\r\n");

                // 73:0:409 hits the line under the Pump header, so the command name, description
                // and part all come from that block.
                var decoded = new ExitCodeDecoder(new ExitCode(73, 0, 409), listFile);
                Assert.Equal("Pump", decoded.CommandName);
                Assert.Equal("Pump stalled", decoded.ErrorDescription);
                Assert.Equal("Fluidics", decoded.PartDescription);

                // Command 73 has no line of its own for library 5, so the * line answers.
                // LibraryName is expected without the LID_ prefix.
                var library = new ExitCodeDecoder(new ExitCode(73, 5, 12), listFile);
                Assert.Equal("Motor", library.LibraryName);
                Assert.Equal("Motor overheated", library.ErrorDescription);
            }
            finally
            {
                File.Delete(listFile);
            }
        }

        [Fact]
        public void DecodesHexErrorNumberWrittenWithLeadingZeros()
        {
            var listFile = Path.GetTempFileName();
            try
            {
                // 0x013F and 0x13f differ as text but both equal 319, so the decoder must compare
                // numbers, not strings.
                File.WriteAllText(listFile, "Command: Pump 73\r\n73:0:0x013F Pump valve blocked\r\n");

                var decoded = new ExitCodeDecoder(new ExitCode(73, 0, 0x13f), listFile);
                Assert.Equal("Pump valve blocked", decoded.ErrorDescription);
            }
            finally
            {
                File.Delete(listFile);
            }
        }

        [Fact]
        public void SettingsFileWithoutTimeoutsKeepsCommunicationDefaults()
        {
            // Only NetPort is given. Every other Communication member must keep the default it has
            // when the XML leaves it out, such as 20000 for ConnectionTimeout.
            const string xml = "<Settings xmlns=\"http://schemas.datacontract.org/2004/07/Solrato.InstrumentCommunication\">" +
                               "<Communication><NetPort>1987</NetPort></Communication></Settings>";
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                var communication = Settings.Deserialize(stream).Communication;

                Assert.Equal(1987, communication.NetPort);
                Assert.Equal(20000u, communication.ConnectionTimeout);
                Assert.Equal(uint.MaxValue, communication.InstrumentSideConnectionTimeout);
                Assert.True(communication.AllowReconnect);
                Assert.True(communication.DisableTimeoutsIfInstrumentIsDebugged);
            }
        }

        /// <summary>
        /// The transport is chosen from the text, and ToString gives the normalized form. USB names
        /// are upper-cased and get a trailing colon. A serial name without a baud rate, including
        /// the COM* pattern, ends with an empty part after the colon.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1:2001", InstrumentAddress.PortType.TCPIP, "127.0.0.1:2001")]
        [InlineData("usb2", InstrumentAddress.PortType.USB, "USB2:")]
        [InlineData("COM3:9600", InstrumentAddress.PortType.Serial, "COM3:9600")]
        [InlineData("COM*", InstrumentAddress.PortType.Serial, "COM*:")]
        public void ParsesInstrumentAddressIntoTransport(string text, InstrumentAddress.PortType type, string normalized)
        {
            var address = InstrumentAddress.Parse(text);
            Assert.Equal(type, address.Type);
            Assert.Equal(normalized, address.ToString());
        }

        /// <summary>
        /// Each bad form fails with its own reason: USB0 as a port name, a non-numeric baud rate, a
        /// non-numeric TCP port, and an unknown port kind such as LPT1.
        /// </summary>
        [Theory]
        [InlineData("USB0", InstrumentCommunicationExitCodes.InvalidUSBPortName)]
        [InlineData("COM2:fast", InstrumentCommunicationExitCodes.InvalidBaudRate)]
        [InlineData("127.0.0.1:x", InstrumentCommunicationExitCodes.InvalidInstrumentAddressOrPortName)]
        [InlineData("LPT1", InstrumentCommunicationExitCodes.InvalidInstrumentAddressOrPortName)]
        public void RejectsInvalidInstrumentAddress(string text, InstrumentCommunicationExitCodes reason)
        {
            var ex = Assert.Throws<InstrumentCommunicationException>(() => InstrumentAddress.Parse(text));
            Assert.Equal(reason, ex.Type);
        }

        [Fact]
        public void AddressKeepsCommunicationServiceRequestedByConstructor()
        {
            // Only the second constructor argument is checked here; it must end up in
            // UseCommunicationService.
            var address = new InstrumentAddress("10.0.0.5:1986", true, "lab");
            Assert.True(address.UseCommunicationService);
        }

        [Fact]
        public void FirmwarePackageBuildFailsWhenRequestedDeployFolderIsMissing()
        {
            // A fresh GUID-named folder keeps parallel runs apart, and it is deleted recursively
            // at the end.
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            try
            {
                var bin = Directory.CreateDirectory(Path.Combine(root, "bin")).FullName;
                // These files and the Product.h define below give the builder its inputs. The
                // folder passed to WithDeployFolder is never created, and BuildFirmwarePackage is
                // expected to return false for it rather than throw.
                foreach (var name in new[] { "Foundation.dll", "CMaster.dll", "Instrument.exe" })
                    File.WriteAllText(Path.Combine(bin, name), "x");
                Directory.CreateDirectory(Path.Combine(root, "solution", "Product"));
                Directory.CreateDirectory(Path.Combine(root, "solution", "Deploy", "Data"));
                File.WriteAllText(Path.Combine(root, "solution", "Product", "Product.h"), "#define PRODUCT_InstrumentTypes L\"T200\"\n");

                var builder = new FirmwarePackageBuilder(bin, Path.Combine(root, "solution")).WithDeployFolder(Path.Combine(root, "missing"));
                using (var package = FirmwarePackage.Create(Path.Combine(root, "out.fwp")))
                {
                    Assert.False(builder.BuildFirmwarePackage(package));
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void FirmwarePackageHeaderDecidesWhichInstrumentsItDeploysTo()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".fwp");
            try
            {
                // The header is set inside the first using block, so disposing the package must
                // write it to the file for the second block to read it back.
                using (var package = FirmwarePackage.Create(fileName))
                {
                    package.Header.ProductName = "Insight";
                    package.Header.InstrumentTypes = new System.Collections.Generic.List<string> { "T200" };
                    package.Header.FirmwareType = "E168";
                    package.Header.ProductVersion = "2.1.0.4";
                }

                using (var package = FirmwarePackage.Open(fileName))
                {
                    // Instrument type matching ignores case: T200 was stored, and t200 matches.
                    Assert.True(package.IsInstrumentTypeSupported("t200"));
                    Assert.False(package.IsInstrumentTypeSupported("S51"));
                    Assert.True(package.IsProductNameSupported(""));
                    Assert.False(package.IsProductNameSupported("Other"));
                    Assert.True(package.IsFirmwareTypeSupported("TI Sitara AM5748"));
                    Assert.False(package.IsFirmwareTypeSupported(""));
                    // The four-part version string is read back as a Version.
                    Assert.Equal(new Version(2, 1, 0, 4), package.Header.GetProductVersion());
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void FirmwarePackageWithoutHeaderIsReleasedWhenOpenFails()
        {
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".fwp");
            try
            {
                // Creates a packaging file that holds no header part.
                System.IO.Packaging.Package.Open(fileName, FileMode.Create).Close();
                Assert.Throws<InstrumentCommunicationException>(() => FirmwarePackage.Open(fileName));
                // Opening with FileShare.None only succeeds if FirmwarePackage.Open closed its
                // handle on the file before throwing.
                File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void RunsCommandOnSimulatorOverLoopback()
        {
            using (var instrument = new FakeSimulatorFirmware())
            using (var link = new InstrumentLink(false))
            {
                // The link connects to the fake firmware's system-chosen loopback port as a
                // simulator.
                link.ConnectAndWaitUntilOnline(InstrumentAddress.SimulatorOnPort(instrument.Port), 10000);
                Assert.Equal(ConnectionState.Online, link.ConnectionState);
                Assert.True(link.ConnectionData.IsSimulator);

                // The fake answers every command with one STDOUT line and then an exit code, so
                // the output holds the version text.
                Assert.True(link.TryRunCommand("ver", 10000, out var exitCode, out var output));
                Assert.False(exitCode.IsError);
                Assert.Contains("4.5.6.7", output);
                // The link is expected to send the command with added options starting with ver
                // -r, not the bare text.
                Assert.StartsWith("ver -r", instrument.LastCommand);

                // The fake replies 73:0:409 to commands starting with fail. TryRunCommand then
                // returns false and hands back that parsed exit code.
                Assert.False(link.TryRunCommand("fail", 10000, out exitCode));
                Assert.Equal(new ExitCode(73, 0, 409), exitCode);
                link.Disconnect();
            }
        }

        /// <summary>
        /// Test stand-in for the simulator firmware: answers the connect request, then each command
        /// with one output line and its exit code, over one loopback connection.
        /// </summary>
        private sealed class FakeSimulatorFirmware : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system pick a free port, which Port reads back after Start.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Counters echoed in every reply header. _clientCounter is the last value the client
            /// sent, and _serverCounter counts the fake's non-ACK packets.
            /// </summary>
            private byte _serverCounter;
            private byte _clientCounter;
            private NetworkStream _stream;

            public FakeSimulatorFirmware()
            {
                _listener.Start();
                // The thread is a background thread, so an accept that never completes does not
                // keep the test process alive.
                new Thread(Run) { IsBackground = true }.Start();
            }

            public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

            public string LastCommand { get; private set; }

            private void Run()
            {
                try
                {
                    // Only one client is accepted. When it disconnects, Read throws and the thread
                    // ends through the catch.
                    using (var client = _listener.AcceptTcpClient())
                    using (_stream = client.GetStream())
                    {
                        while (true)
                        {
                            // Header fields as read here: bytes 4-5 hold the link id, byte 6 the
                            // packet type, byte 7 the client counter, and bytes 10-11 the data
                            // length, all high byte first. For example, 0x00 0x07 in bytes 4-5 is
                            // link 7.
                            var header = Read(12);
                            var linkId = (header[4] << 8) | header[5];
                            var type = (PacketType)header[6];
                            _clientCounter = header[7];
                            // The payload is read in full even when it is ignored, so the next
                            // Read starts on the next header.
                            var data = Read((header[10] << 8) | header[11]);
                            // Packet types not listed here are read and dropped without a reply.
                            switch (type)
                            {
                                case PacketType.CPT_CONNECT:
                                    Send(PacketType.SPT_CONNECT_ACCEPT, 0, AcceptData());
                                    break;
                                case PacketType.CPT_STARTCOMMAND:
                                    // Command text arrives as UTF-16 little-endian
                                    // (Encoding.Unicode), and every text sent back uses the same
                                    // encoding.
                                    LastCommand = Encoding.Unicode.GetString(data);
                                    Send(PacketType.SPT_STDOUT, linkId, Encoding.Unicode.GetBytes("4.5.6.7\n"));
                                    Send(PacketType.SPT_EXITCODE, linkId, Encoding.Unicode.GetBytes(LastCommand.StartsWith("fail") ? "73:0:409" : "0"));
                                    break;
                                case PacketType.CPT_POLL:
                                    // Polls get an ACK with link 0 and no data.
                                    Send(PacketType.SPT_ACK, 0, new byte[0]);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // The client closed the connection.
                }
            }

            /// <summary>
            /// Loops because a stream Read may return fewer bytes than asked. A return of 0 means
            /// the peer closed, and the exception ends Run through its catch.
            /// </summary>
            private byte[] Read(int count)
            {
                var bytes = new byte[count];
                for (var offset = 0; offset < count;)
                {
                    var read = _stream.Read(bytes, offset, count - offset);
                    if (read == 0)
                        throw new EndOfStreamException();
                    offset += read;
                }
                return bytes;
            }

            private void Send(PacketType type, int linkId, byte[] data)
            {
                // Only non-ACK packets advance the server counter, and the byte wraps from 255 to
                // 0.
                if (type != PacketType.SPT_ACK)
                    _serverCounter++;
                var packet = new byte[12 + data.Length];
                // Byte 7 echoes the client counter, byte 8 carries the server counter and byte 9
                // is zero. The length is written high byte first, so 300 data bytes become 1 and
                // 44.
                new byte[] { 1, 2, 3, 4, (byte)(linkId >> 8), (byte)linkId, (byte)type, _clientCounter, _serverCounter, 0, (byte)(data.Length >> 8), (byte)data.Length }.CopyTo(packet, 0);
                data.CopyTo(packet, 12);
                _stream.Write(packet, 0, packet.Length);
            }

            /// <summary>
            /// Builds the connect-accept payload field by field. Numbers are big-endian and names
            /// are fixed-width UTF-16: 16 bytes of numbers, two 64-byte names around a 6-byte
            /// field, 8 bytes of version and 22 zero bytes, 180 bytes in all.
            /// </summary>
            private static byte[] AcceptData()
            {
                var data = new MemoryStream();
                var writer = new BinaryWriter(data);
                // Writes the low size bytes of value, most significant first, so BigEndian(2, 2)
                // writes 0x00 and then 0x02.
                void BigEndian(uint value, int size)
                {
                    for (var shift = (size - 1) * 8; shift >= 0; shift -= 8)
                        writer.Write((byte)(value >> shift));
                }
                BigEndian(2, 2);                                      // version
                BigEndian(16, 2);                                     // max pending packets
                BigEndian(1, 4);                                      // connection id
                // The simulator flag is what the test later sees as ConnectionData.IsSimulator on
                // the link side.
                BigEndian((uint)(StateFlags.SF_NEW_CONNECTION | StateFlags.SF_SIMULATOR), 4);
                BigEndian(42, 4);                                     // instrument id
                // PadRight to 32 characters fills with NUL, so the name takes exactly 64 bytes.
                writer.Write(Encoding.Unicode.GetBytes("Simulator".PadRight(32, '\0')));
                writer.Write(new byte[6]);                            // MAC address
                writer.Write(Encoding.Unicode.GetBytes("Windows".PadRight(32, '\0')));
                foreach (var part in new uint[] { 4, 5, 6, 7 })
                    BigEndian(part, 2);                               // product version
                writer.Write(new byte[22]);
                return data.ToArray();
            }

            public void Dispose()
            {
                _listener.Stop();
                // Disposing the stream makes a pending Read on the worker thread fail, which ends
                // Run. _stream is still null if no client ever connected.
                _stream?.Dispose();
            }
        }
    }
}
