using System;


namespace Solrato.Insight.Server
{
    /// <summary>
    /// An immutable result for a protocol run. Message falls back to the exception's message when
    /// no message is given.
    /// </summary>
    public sealed class ProtocolExecutionStatus
    {
        //This function is used to signal a orderly shutdown. It does not log an APIEvent, as we have no way of knowing when the next protocol is started. If
        // we do log the "orderly shutdown" as an APIEvent, we run the risk of having random restarts in the APIEventLog window.
        public static ProtocolExecutionStatus OrderlyShutdown(string protocolName)
        {
            return new ProtocolExecutionStatus(protocolName, ProtocolStatus.OrderlyShutdown, null, null);
        }

        public static ProtocolExecutionStatus Success(string protocolName)
        {
            return new ProtocolExecutionStatus(protocolName, ProtocolStatus.Success, null, null);
        }

        public ProtocolExecutionStatus(string protocolName, ProtocolStatus status, Exception ex) : this(protocolName, status, ex, null)
        {
        }

        public ProtocolExecutionStatus(string protocolName, ProtocolStatus status, string message) : this(protocolName, status, null, message)
        {
        }

        private ProtocolExecutionStatus(string protocolName, ProtocolStatus status, Exception executionException, string message)
        {
            // ProtocolName is required; status, exception and message may all be null.
            ProtocolName = protocolName ?? throw new ArgumentNullException("protocolName");
            Status = status;
            ExecutionException = executionException;
            // An explicit message wins over the exception's message, and both may be null.
            Message = message ?? executionException?.Message;
        }

        public string ProtocolName { get; }

        public ProtocolStatus Status { get; }

        public Exception ExecutionException { get; }

        public string Message { get; }
    }
}
