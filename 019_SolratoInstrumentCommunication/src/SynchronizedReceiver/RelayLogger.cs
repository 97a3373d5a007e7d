using System.Globalization;
using System.Diagnostics;

using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    /// <summary>
    /// Collects statistics for SynchronizedPacketReceiverQueue
    /// </summary>
    public class RelayLogger
    {
        /// <summary>
        /// Number of responses that has been relayed to the client
        /// </summary>
        public int RelayStartCount { get; private set; } = 0;

        /// <summary>
        /// Counts relays that finished timing; compare with RelayStartCount to spot a relay still
        /// in progress.
        /// </summary>
        public int RelayEndCount { get; private set; } = 0;

        /// <summary>
        /// Maximum response processing time
        /// </summary>
        public long MaxProcessingTimeMillis { get; private set; } = 0;

        /// <summary>
        /// If a response processing took longer than 2500ms, the last command will be stored here
        /// </summary>
        internal DebugOffender BlockingOffender { get; private set; } = null;

        /// <summary>
        /// If the connection is currently processing a reply, return the elapsed processing time
        /// 0 if there is currently no processing
        /// </summary>
        public long CurrentResponseProcessingTimeMillis => _stopwatch.IsRunning ? _stopwatch.ElapsedMilliseconds : 0;

        /// <summary>
        /// Keeps track of the largest number of queued requests since construction or the last reset
        /// </summary>
        public int MaxQueuedRequests { get; private set; } = 0;

        /// <summary>
        /// Number of pending replies that has to be processed
        /// </summary>
        public int QueuedRequestCount { get; private set; } = 0;

        private readonly Stopwatch _stopwatch = new Stopwatch();

        /// <summary>
        /// Queries if we're currently delivering a response
        /// </summary>
        /// <returns>True if the response is being delivered to the client.</returns>
        public bool IsProcessingReply()
        {
            return _stopwatch.IsRunning;
        }

        /// <summary>
        /// QueuedRequestCount and BlockingOffender are kept; only counters, maxima and the
        /// stopwatch are reset.
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                RelayStartCount = 0;
                RelayEndCount = 0;
                MaxProcessingTimeMillis = 0;
                MaxQueuedRequests = 0;
                _stopwatch.Stop();
            }
        }

        /// <summary>
        /// Restart zeroes the stopwatch, so it times only the current relay.
        /// </summary>
        internal void BeginRelay()
        {
            lock (this)
            {
                ++RelayStartCount;
                _stopwatch.Restart();
            }
        }

        /// <summary>
        /// Returns 0 when no relay is being timed, for example after Reset. A new maximum above
        /// 2500 ms records the receiver's origin and last command as the offender.
        /// </summary>
        internal long EndRelay(IPacketReceiver receiver)
        {
            lock (this)
            {
                if (!_stopwatch.IsRunning)
                    return 0;

                _stopwatch.Stop();

                if (_stopwatch.ElapsedMilliseconds > MaxProcessingTimeMillis)
                {
                    MaxProcessingTimeMillis = _stopwatch.ElapsedMilliseconds;
                    if (MaxProcessingTimeMillis > 2500)
                        BlockingOffender = new DebugOffender(receiver.DebugOrigin, receiver.DebugLastCommandLine);
                }

                ++RelayEndCount;
                return _stopwatch.ElapsedMilliseconds;
            }
        }

        /// <summary>
        /// Not locked, unlike the other updates; callers hold the queue lock.
        /// </summary>
        internal void UpdateQueueSize(int queueSize)
        {
            if (queueSize > MaxQueuedRequests)
                MaxQueuedRequests = queueSize;

            QueuedRequestCount = queueSize;
        }

        /// <summary>
        /// Times are in whole seconds by integer division, e.g. 2999 ms shows as 2s.
        /// </summary>
        public string DebugGetRelayInformation()
        {
            string currentResponseTimeDescription = "#NA";
            if (IsProcessingReply())
            {
                currentResponseTimeDescription = string.Format(CultureInfo.InvariantCulture, "{0}s", CurrentResponseProcessingTimeMillis / 1000);
            }

            string blockedDescription = (BlockingOffender != null) ? string.Format(CultureInfo.InvariantCulture, ", Blocked by: [{0}]", BlockingOffender) : "";
            return string.Format(CultureInfo.InvariantCulture, "Queue={0}, QueueMax={1}, Response={2}, ResponseMax={3}s{4}",
                QueuedRequestCount,
                MaxQueuedRequests,
                currentResponseTimeDescription,
                MaxProcessingTimeMillis / 1000,
                blockedDescription);
        }
    }
}
