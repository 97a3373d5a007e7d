/*
 * Sends a PC-side file or in-memory text to the instrument as a series of packets. Start stores
 * the link id and hands the request to the connection, which then pulls packets through
 * GetNextPacket: an open packet naming the target file, data packets of up to MaxPacketDataSize
 * bytes, and a close packet once the data runs out or an error is recorded. State moves Open,
 * InitialRead, Read, Close, Finished, and a spin flag guards it against concurrent access. The
 * exit code recorded along the way is what HandleEndOfTransfer returns.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.Threading;
using Solrato.InstrumentCommunication.Communication;

namespace Solrato.InstrumentCommunication.Requests
{
    internal class DownloadFileRequest : IRequest
    {
        /// <summary>
        /// The order matters: GetNextPacket compares State against Close to tell the data states
        /// from the closing ones.
        /// </summary>
        public enum DownloadState
        {
            Open,
            InitialRead,
            Read,
            Close,
            Finished
        }

        private DownloadState _state;

        /// <summary>
        /// 0 means free and 1 means held; the State accessors spin on this flag instead of taking a
        /// lock.
        /// </summary>
        private int _stateIsInUse;

        public const string DownloadFileCommandName = "DownloadFile";
        public const string DownloadTextCommandName = "DownloadText";

        public readonly bool IsTextFile;

        private Stream _reader;
        private ExitCode _exitCode;
        /// <summary>
        /// Set once a read comes back short or empty, so GetDownloadPacket stops reading from then
        /// on.
        /// </summary>
        private bool _atEndOfFile;

        public DownloadState State
        {
            get
            {
                // Make sure nobody else is in the middle of writing to this variable.
                while (1 == Interlocked.Exchange(ref _stateIsInUse, 1))
                {
                    // Sleep(0) gives up the rest of the time slice while another thread holds the
                    // flag.
                    Thread.Sleep(0);
                }

                DownloadState temp = _state;
                Interlocked.Exchange(ref _stateIsInUse, 0);
                return temp;
            }
            set
            {
                // Make sure nobody else is in the middle of writing to this variable.
                while (1 == Interlocked.Exchange(ref _stateIsInUse, 1))
                {
                    Thread.Sleep(0);
                }


                _state = value;

                Interlocked.Exchange(ref _stateIsInUse, 0);
            }
        }

        public int LinkIdNumber { get; private set; }

        public string DownloadAsFileName { get; }

        public ExitCode ExitCode
        {
            get => _exitCode;
            set
            {
                // Once an error is stored, later values, including success codes, are ignored;
                // before that, any value replaces the current one.
                if (!_exitCode.IsError)
                {
                    // only record the first error
                    _exitCode = value;
                }
            }
        }

        /// <summary>
        /// Reads the remaining content as UTF-16 text; disposing the StreamReader also closes the
        /// underlying stream.
        /// </summary>
        internal string DebugTextToBeDownloaded()
        {
            using (var reader = new StreamReader(_reader, Encoding.Unicode))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Example: a stream with description "C:\a.txt", target "a.txt" and isTextFile true gives
        /// the command line DownloadFile "C:\a.txt" a.txt -t, which is used only as descriptive
        /// text; a null description shows as "null".
        /// </summary>
        public DownloadFileRequest(Stream downloadStream, string pcFileDescriptionOrFileNameForTrace,
                                   string downloadAsFile, bool isTextFile)
        {
            if (string.IsNullOrWhiteSpace(downloadAsFile))
            {
                throw new ArgumentNullException(nameof(downloadAsFile));
            }

            CommandLine = string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" {2}{3}",
                                        DownloadFileCommandName,
                                        pcFileDescriptionOrFileNameForTrace ?? "null", downloadAsFile,
                                        isTextFile ? " -t" : "");
            // The caller's stream is wrapped in an 8192-byte buffer, and from here on
            // CloseDownloadReader closes it.
            _reader = new BufferedStream(downloadStream, 8192);
            DownloadAsFileName = downloadAsFile;
            IsTextFile = isTextFile;
            _atEndOfFile = false;
            _exitCode.Clear();
        }

        /// <summary>
        /// The text is encoded as UTF-16 and always sent in text mode; the command line shows
        /// "&lt;text&gt;" in place of a source name.
        /// </summary>
        public DownloadFileRequest(string textToDownload, string downloadAsFile)
        {
            if (textToDownload == null)
            {
                throw new ArgumentNullException(nameof(textToDownload));
            }

            if (string.IsNullOrWhiteSpace(downloadAsFile))
            {
                throw new ArgumentNullException(nameof(downloadAsFile));
            }

            CommandLine = string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\" {2} -t",
                                        DownloadFileCommandName, "<text>", downloadAsFile);

            var data = Encoding.Unicode.GetBytes(textToDownload);
            _reader = new MemoryStream(data);
            DownloadAsFileName = downloadAsFile;
            IsTextFile = true;
            _atEndOfFile = false;
            _exitCode.Clear();
        }


        #region write side can use these methods...

        private PacketBuffer GetOpenPacket()
        {
            // Every packet is tagged with the link id, cast to ushort, so Start must have set
            // LinkIdNumber before the connection asks for packets.
            PacketBuffer packet = new PacketBuffer(PacketType.CPT_DOWNLOADOPEN, (ushort) LinkIdNumber);
            packet.AddText(DownloadAsFileName);
            return packet;
        }

        /// <summary>
        /// Fills one buffer of MaxPacketDataSize bytes, looping because Stream.Read may return
        /// fewer bytes than asked. It returns null at end of data, once the reader has been closed,
        /// or after an exception, which is recorded unless an error is already held. For example,
        /// data two and a half packets long gives two full arrays, then a trimmed half-size array,
        /// then null.
        /// </summary>
        private byte[] ReadDownloadData()
        {
            try
            {
                if (null == _reader)
                {
                    return null;
                }

                var buffer = new byte[PacketBuffer.MaxPacketDataSize];
                var count = 0;
                int read;
                while (count < buffer.Length && (read = _reader.Read(buffer, count, buffer.Length - count)) > 0)
                {
                    count += read;
                }

                if (count <= 0)
                {
                    return null;
                }

                // The trimmed copy lets the packet carry exactly the bytes read and tells
                // GetDownloadPacket that this is the last chunk.
                if (count < PacketBuffer.MaxPacketDataSize)
                {
                    var trimmedBuffer = new byte[count];
                    Array.Copy(buffer, trimmedBuffer, count);
                    return trimmedBuffer;
                }

                return buffer;
            }
            catch (Exception ex)
            {
                if (!(_exitCode.IsError))
                {
                    _exitCode = InstrumentCommunicationException.CreateExitCode(ex);
                }

                return null;
            }
        }

        /// <summary>
        /// Nulling the reader makes later ReadDownloadData calls return null and makes repeat calls
        /// do nothing. A failing Close writes _exitCode directly, bypassing the first-error rule of
        /// the ExitCode setter.
        /// </summary>
        public void CloseDownloadReader()
        {
            try
            {
                if (_reader != null)
                {
                    _reader.Close();
                    _reader = null;
                }
            }
            catch (Exception ex)
            {
                _exitCode = InstrumentCommunicationException.CreateExitCode(ex);
            }
        }

        /// <summary>
        /// When the data length is an exact multiple of the packet size, the last full packet does
        /// not set _atEndOfFile, so the next call reads zero bytes, sets it, and returns null.
        /// </summary>
        private PacketBuffer GetDownloadPacket()
        {
            if (_atEndOfFile)
            {
                return null;
            }

            PacketType command = IsTextFile ? PacketType.CPT_DOWNLOADTEXT : PacketType.CPT_DOWNLOADBINARY;

            PacketBuffer packet = new PacketBuffer(command, (ushort) LinkIdNumber);
            var readData = ReadDownloadData();
            if (null == readData || 0 == readData.Length)
            {
                // We are done!
                _atEndOfFile = true;
                return null;
            }
            packet.AddData(readData, readData.Length);
            if (readData.Length < PacketBuffer.MaxPacketDataSize)
            {
                _atEndOfFile = true;
            }
            return packet;
        }


        private PacketBuffer GetClosePacket()
        {
            return new PacketBuffer(PacketType.CPT_DOWNLOADCLOSE, (ushort) LinkIdNumber);
        }

        /// <summary>
        /// Call repeatedly until it returns null. For a small file: the first call returns the open
        /// packet and moves to InitialRead, the second returns one short data packet and moves to
        /// Read, the third finds end of file and returns the close packet in state Close, and the
        /// fourth closes the reader and returns null in state Finished.
        /// </summary>
        public PacketBuffer GetNextPacket()
        {
            if (DownloadState.Open == State)
            {
                State = DownloadState.InitialRead;
                return GetOpenPacket();
            }

            // An error seen before Close closes the reader and sends the close packet just once;
            // later calls take the branch below.
            if (_exitCode.IsError && State < DownloadState.Close)
            {
                // die on error
                State = DownloadState.Close;
                CloseDownloadReader();
                return GetClosePacket();
            }

            // An error after Close skips straight to Finished, so the switch returns null without
            // sending anything more.
            if (_exitCode.IsError)
            {
                // finish up
                State = DownloadState.Finished;
            }

            switch (State)
            {
                case DownloadState.InitialRead:
                case DownloadState.Read:
                    // send chunk of data;
                    var packet = GetDownloadPacket();
                    // InitialRead becomes Read after the first data call, whether or not that call
                    // produced a packet.
                    State = DownloadState.Read;

                    if (null == packet)
                    {
                        State = DownloadState.Close;
                        packet = GetClosePacket();
                    }

                    return packet;

                case DownloadState.Close:
                case DownloadState.Finished:
                    // All done!
                    CloseDownloadReader();
                    State = DownloadState.Finished;
                    return null;

                default:
                    // Reached only if the state holds a value outside the enum; the message reads
                    // the field directly, not through the guarded property.
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InvalidDownloadState,
                                                               _state.ToString());
            }
        }

        #endregion

        #region IRequest Members

        #region write side also needs these methods

        /// <summary>
        /// Internal setter so RequestFactory can replace the line for text requests.
        /// </summary>
        public string CommandLine { get; internal set; }

        public void Start(Internal.IConnection useConnection, int linkId)
        {
            LinkIdNumber = linkId;
            useConnection.StartFileDownload(this);
        }

        /// <summary>
        /// Kill goes through the ExitCode setter, so the aborted code is kept only if no earlier
        /// error was recorded. Closing the reader makes the next GetNextPacket call take the error
        /// path and send the close packet.
        /// </summary>
        public void Kill(Internal.IConnection useConnection, int linkId)
        {
            // mark download as a failure
            ExitCode = ExitCode.AbortedError;

            // stop reading from any open data streams
            CloseDownloadReader();

            // and abort command on instrument
            useConnection.Kill((ushort) linkId);
        }

        #endregion

        /// <summary>
        /// Stores the code under the first-error rule and returns false, so the request is not
        /// complete until HandleEndOfTransfer supplies the final result.
        /// </summary>
        public bool HandleExitCode(ExitCode exitCode)
        {
            ExitCode = exitCode;

            // we should wait for data to come back
            return false;
        }

        public bool HandleUpload(ArraySegment<byte> data)
        {
            // should not happen;
            return false;
        }

        public ExitCode HandleEndOfTransfer()
        {
            return ExitCode;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closing here may still record an error if the stream fails to close.
        /// </summary>
        public void Dispose()
        {
            CloseDownloadReader();
        }

        #endregion
    }
}
