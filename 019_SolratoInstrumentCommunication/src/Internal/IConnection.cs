/*
 * Internal contracts between a connection and its clients. IConnection starts, kills and closes
 * work on numbered links, and hands out LowLevelLink objects through AllocateNewLink, paired with
 * FreeLink. IPacketReceiver is the client side that is passed to AllocateNewLink. It takes output
 * lines, binary output, ready exit codes and connection state changes, and exposes debug details
 * for relay tracing.
 */
using Solrato.InstrumentCommunication.Catchers;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.SynchronizedReceiver;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.Internal
{
    internal interface IConnection
    {
        InstrumentAddress Address { get; }
        ConnectionData ConnectionData { get; }
        ConnectionState State { get;}
        RelayLogger DebugRelayLogger { get; }
        ISynchronizedPacketReceiverQueue SynchronizedPacketReceiverQueue { get; }

        void StartCommand(string commandLine, int linkId);

        void NullRequest(int linkId);

        /// <summary>
        /// Unlike upload, download takes a whole request object instead of a file name and link id.
        /// </summary>
        void StartFileDownload(DownloadFileRequest download);

        void StartFileUpload(string fileName, bool isTextFile, int linkId);

        void SendCloseFileUpload(int linkId);

        void Kill(int linkId);
        LowLevelLink AllocateNewLink(IPacketReceiver client, DebugOrigin origin);
        void FreeLink(LowLevelLink link);
    }

    internal interface IPacketReceiver
    {
        bool IsDisposed { get; }
        void HandleOutput(string line);
        void HandleBinaryOutput(int id, byte[] data);
        void HandleReady(bool directCall, ExitCode exitCode);
        void HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e);
        DebugOrigin DebugOrigin { get; }
        string DebugGetRelayInformation();
        string DebugLastCommandLine { get; }
    }
}
