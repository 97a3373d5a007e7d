using Solrato.Automation.Api;

namespace Solrato.Automation.Framework
{
    internal sealed partial class StreamListenerModule<TValue>
    {
        /// <summary>
        /// The stream was closed: the listener gets the packages queued before this, then concludes.
        /// </summary>
        public void EndStream() => End(ValueStreamConclusion.StreamClosed);

        /// <summary>
        /// The listener was removed from the stream: it gets the packages queued before this, then concludes.
        /// </summary>
        public void RemoveListener() => End(ValueStreamConclusion.ListenerRemoved);

        /// <summary>
        /// The listener threw, so it gets nothing more; the cleanup that follows concludes it.
        /// </summary>
        private void OnListenerError() => _endMarker = () => Listener.Concluded(ValueStreamConclusion.ListenerError);

        private void End(ValueStreamConclusion conclusion)
        {
            // Set before the end marker is queued, so the drainer that meets the marker sees it.
            _endMarker = () => Listener.Concluded(conclusion);
            AddToQueue(EndSentinel);
        }
    }
}
