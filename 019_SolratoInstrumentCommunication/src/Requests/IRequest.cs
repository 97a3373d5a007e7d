using System;
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication.Requests
{
    /// <summary>
    /// One command or file transfer, bound to a link from Start until end of transfer.
    /// </summary>
    internal interface IRequest : IDisposable
    {
        string CommandLine { get; }
        void Start(IConnection useConnection, int linkId);
        void Kill(IConnection useConnection, int linkId);

        /// <summary>
        /// Either handle an exit-code, or return false if the packet could 
        /// not be handled by the request (in which a reconnect error will
        /// be triggered).
        /// </summary>
        bool HandleExitCode(ExitCode exitCode);

        /// <summary>
        /// Either handle an upload packet by appending the data to a file stream,
        /// or return false if the packet could not be handled by the request
        /// (in whcih a reconnect error will be triggered).
        /// </summary>
        /// <param name="data">The uploaded data.</param>
        bool HandleUpload(ArraySegment<byte> data);

        /// <summary>
        /// Handle the received end-of-transfer notification. This method should
        /// free the communication link when done, and return the exit code, or throw an 
        /// exception.
        /// </summary>
        ExitCode HandleEndOfTransfer();
    }
}
