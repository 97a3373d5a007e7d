/*
 * Transitions reported by ConcurrentCheckedQueue after each enqueue or dequeue.
 */
namespace Solrato.Automation.Framework
{
    public enum QueueState
    {
        QueueNotEmpty = 0,
        QueueWasEmpty = 1,
        QueueIsNowEmpty = 2,
    }
}
