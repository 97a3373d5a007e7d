/*
 * Receives a file from the instrument and writes its data chunks to a BinaryWriter. Start stores
 * the connection and link id and asks for the upload; HandleUpload writes each chunk;
 * HandleExitCode records the first error and sends the close-upload message. HandleEndOfTransfer
 * closes an owned writer and returns the recorded exit code. Start must run before HandleUpload or
 * HandleExitCode, since both use the stored connection.
 */
using System;
using System.Globalization;
using System.IO;

namespace Solrato.InstrumentCommunication.Requests
{
    internal class UploadFileRequest : IRequest
    {
        public const string UploadFileCommandName = "UploadFile";

        private BinaryWriter _writer;
        /// <summary>
        /// When true, this request closes and disposes the writer; otherwise the caller keeps it.
        /// </summary>
        private readonly bool _takeOwnership;
        private ExitCode _exitCode = ExitCode.NoError;
        private Internal.IConnection _connection;
        private int _linkId;

        public UploadFileRequest(string instrumentFileName, string pcFileNameOrDescriptionForTrace, bool isTextFile, BinaryWriter writer, bool takeOwnership)
        {
            InstrumentFileName = instrumentFileName;
            IsTextFile = isTextFile;

            // Descriptive text only, e.g. UploadFile log.txt "C:\log.txt" -t.
            CommandLine = String.Format(CultureInfo.InvariantCulture,
                                        "{0} {1} \"{2}\"{3}",
                                        UploadFileCommandName, instrumentFileName,
                                        pcFileNameOrDescriptionForTrace, isTextFile ? " -t" : "");
            _writer = writer;
            _takeOwnership = takeOwnership;
        }

        public string CommandLine { get; }

        public string InstrumentFileName { get; }

        public bool IsTextFile { get; }

        public void Start(Internal.IConnection useConnection, int linkId)
        {
            _connection = useConnection;
            _linkId = linkId;
            useConnection.StartFileUpload(InstrumentFileName, IsTextFile, linkId);
        }

        public void Kill(Internal.IConnection useConnection, int linkId)
        {
            useConnection.Kill((ushort) linkId);
        }

        public bool HandleExitCode(ExitCode exitCode)
        {
            // hold onto the first error we get back from the instrument
            if (!_exitCode.IsError)
            {
                // Until an error arrives, each new code, success or not, replaces the stored one.
                _exitCode = exitCode;
            }

            // we send this even if we also sent a kill command so that the
            // system knows we are done using the requestid.
            _connection.SendCloseFileUpload(_linkId);
            return false;
        }

        public bool HandleUpload(ArraySegment<byte> data)
        {
            //Started receiving file data without successfully uploading a file?
            if (null == _writer)
            {
                // The writer is null after an owned writer was closed at end of transfer, so late
                // data records InvalidUploadState, unless an error is already held, and kills the
                // link.
                if (!_exitCode.IsError)
                {
                    _exitCode = new ExitCode(InstrumentCommunicationExitCodes.InvalidUploadState);
                }

                _connection.Kill((ushort) _linkId);
            }
            else
            {
                _writer.Write(data.Array, data.Offset, data.Count);
            }

            return true;
        }

        public ExitCode HandleEndOfTransfer()
        {
            // Close the file
            if (_takeOwnership)
            {
                _writer?.Close();

                // Nulling the writer sends any later data down the null-writer path.
                _writer = null;
            }

            return _exitCode;
        }

        public void Dispose()
        {
            if (_takeOwnership)
            {
                _writer?.Dispose();

                _writer = null;
            }

            _connection = null;
        }
    }
}
