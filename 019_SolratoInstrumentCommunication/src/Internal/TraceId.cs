/*
 * Numeric identifiers for trace events, grouped by range: 1 and 100–102 for queueing and
 * deployment, and 10001 upward for connection threads. 11000 upward is for the low-level link,
 * 12000 upward for the synchronized receiver, and 100001 and 100031 for paired debug output and
 * input.
 */
namespace Solrato.InstrumentCommunication.Internal
{
    internal enum TraceId
    {
        // Potential crash loop when client tries to start deployment.
        FailedToQueuePacket=1,

        OnDeplymentReadyException=100,
        OnDeplymentWarningException=101,
        OnProgress=102,

        // Winsock exceptions in SocketIO
        WriterThreadSocketException = 10001,
        /// <summary>
        /// Implicit values follow 10001: WriterThreadException is 10002, up to
        /// DownloadManagerGetNextPacket at 10006. The explicit 10008 below leaves 10007 unused.
        /// </summary>
        WriterThreadException,
        ConnectionErrorOutput,
        ReaderThreadInstrumentCommunicationException,
        ReaderThreadException,
        DownloadManagerGetNextPacket,
        ReaderThreadConnectionLost = 10008,
        ConnectionThreadInstrumentCommunicationException,
        WriterThreadInstrumentCommunicationException,
        ConnectionThreadException,
        ConnectionThreadInstrumentCommunicationException2,
        ConnectionThreadException2,
        ConnectionDisposeLiveThreads,
        ConnectionDisposeLiveThreads2,
        BadPacketReceived=10050,

        // LowLevelLink
        LowLevelLinkHandleExitCodeParseFailure=11000,
        /// <summary>
        /// Counted on from 11000, so these run from 11001 to 11004.
        /// </summary>
        LowLevelLinkHandleReadyException,
        LowLevelLinkHandleReadyNoClientActive,
        LowLevelLinkHandleEndOfTransferException,
        LowLevelLinkHandleEndOfTransferNullRequest,

        // Synchronized receiver
        SynchronizedPacketRelayThreadException = 12000,

        // Exceptions thrown into the client context
        SynchronizedPacketRelayClientException,
        /// <summary>
        /// Counted on from 12000, making the entry above 12001 and this one 12002.
        /// </summary>
        SynchronizedPacketRelayClientExceptionInfo,

        // Pairs of output/input communication.
        ReaderThreadDebugOutput=100001,
        ReaderThreadDebugInput,

        // During errors
        ConnectionErrorDebugOutput = 100031,
        ConnectionErrorDebugInput,
    }
}
