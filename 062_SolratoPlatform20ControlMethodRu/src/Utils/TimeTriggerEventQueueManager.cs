/*
 * Holds back time-triggered events until a trigger source with the same TriggerId reports a
 * trigger time at or past theirs, then releases them in time order. TimeTriggerEventQueueManager
 * keeps one sorted TimeTriggeredEventQueue per TriggerId. A trigger source passes through
 * ProcessEvent followed by whatever it releases, other events pass straight through, and Flush
 * drains whatever is left. Both methods are iterators, so no work happens until the caller
 * enumerates the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.Utils
{
    // This class assists in synchronizing message queue events to trigger events and buffers 
    // out-of-order events based on their time-triggered data
    class TimeTriggeredEventQueue : IEnumerable<ITimeTriggeredEvent>
    {
        private LinkedList<ITimeTriggeredEvent> _eventQueue = 
            new LinkedList<ITimeTriggeredEvent>();

        public void Enqueue(ITimeTriggeredEvent e)
        {
            // Add sorted by the TrigTime - we will assume the events are approximately 
            // sorted and so will do a reverse scan.
            LinkedListNode<ITimeTriggeredEvent> insertAfter = _eventQueue.Last;
            // Walks back only past later events, so an equal TrigTime lands after existing ones
            // and same-time events keep arrival order; with times 1, 3 and 5, an event at 4 goes
            // after 3 and one at 0 goes first.
            for (; insertAfter != null && insertAfter.Value.TrigTime > e.TrigTime; insertAfter = insertAfter.Previous) { }
            if (insertAfter == null)
            {
                _eventQueue.AddFirst(e);
            }
            else
            {
                _eventQueue.AddAfter(insertAfter, e);
            }
        }

        public IEnumerable<ITimeTriggeredEvent> UnqueueTriggedEvents(ITimeTriggerSource source)
        {
            LinkedListNode<ITimeTriggeredEvent> node = _eventQueue.First;
            // Events are removed one by one as the caller consumes them; stopping enumeration
            // early leaves the rest queued.
            while (node != null && node.Value.TrigTime <= source.CurrentTrigTime)
            {
                _eventQueue.RemoveFirst();
                yield return node.Value;
                node = _eventQueue.First;
            }
        }

        public IEnumerator<ITimeTriggeredEvent> GetEnumerator()
        {
            return _eventQueue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    class TimeTriggerEventQueueManager
    {
        private Dictionary<int, TimeTriggeredEventQueue> _queues = 
            new Dictionary<int, TimeTriggeredEventQueue>();

        public IEnumerable<System.EventArgs> ProcessEvent(System.EventArgs e)
        {
            // An event that is both a trigger source and time-triggered is handled as a source
            // only.
            ITimeTriggerSource trigSource = e as ITimeTriggerSource;
            if (trigSource != null)
            {
                yield return e;
                TimeTriggeredEventQueue q;
                if (_queues.TryGetValue(trigSource.TriggerId, out q))
                {
                    foreach (ITimeTriggeredEvent evt in q.UnqueueTriggedEvents(trigSource))
                    {
                        // The cast holds for events that came in through ProcessEvent, since they
                        // arrived as EventArgs.
                        yield return (System.EventArgs)evt;
                    }
                }
                yield break;
            }

            ITimeTriggeredEvent te = e as ITimeTriggeredEvent;
            if (te != null)
            {
                TimeTriggeredEventQueue q;
                if (!_queues.TryGetValue(te.TriggerId, out q))
                {
                    q = new TimeTriggeredEventQueue();
                    _queues.Add(te.TriggerId, q);
                }
                q.Enqueue(te);
                yield break;
            }

            // Uncategorized datum - just pass it on
            yield return e;
        }

        /// <summary>
        /// Yields each queue's remaining events in time order, queue by queue in dictionary order,
        /// and clears the queues only after the whole sequence has been enumerated.
        /// </summary>
        public IEnumerable<System.EventArgs> Flush()
        {
            foreach (TimeTriggeredEventQueue q in _queues.Values)
            {
                foreach (ITimeTriggeredEvent evt in q)
                {
                    yield return (System.EventArgs)evt;
                }
            }
            _queues.Clear();
        }
    }
    
}
