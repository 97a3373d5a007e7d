using System;

namespace Solrato.InstrumentCommunication.Requests
{
    /// <summary>
    /// Placeholder request used when a batch of command lines holds nothing. It only sends a
    /// no-operation packet, so the link identity still reaches the instrument.
    /// </summary>
    internal class NullRequest : IRequest
    {
        public NullRequest()
        {
            CommandLine = "<null>";
        }

        public string CommandLine { get; }

        public void Dispose()
        {
        }

        public void Start(Internal.IConnection useConnection, int linkId)
        {
            // Ask to send a no operation just to make sure that a packet with our link identity
            // is sent.
            useConnection.NullRequest(linkId);
        }

        public void Kill(Internal.IConnection useConnection, int linkId)
        {
        }

        public bool HandleExitCode(ExitCode exitCode)
        {
            return true;
        }

        public bool HandleUpload(ArraySegment<byte> data)
        {
            return false;
        }

        /// <summary>
        /// This request never expects a transfer, so an end of transfer is reported as bad.
        /// </summary>
        public ExitCode HandleEndOfTransfer()
        {
            return new ExitCode(InstrumentCommunicationExitCodes.BadEndOfTransfer);
        }
    }
}
