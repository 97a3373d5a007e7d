using System;
using System.Collections.Generic;

using Solrato.Platform20.Control.MethodRun.EventArgs;
using System.Diagnostics.CodeAnalysis;

#nullable disable 

namespace Solrato.Platform20.Control.MethodRun.Utils
{
    /// <summary>
    /// Provides caching of events and time triggering of sending them, to throttle the flow to the clients. The method is sent on a separate thread.
    /// Its normal for the thread to be blocked, waiting for its signals from <see cref="EventCache"/>.
    /// In the client only thread, methods are received, and events are broken up into prefered time/volume chunks to avoid hogging the UI
    /// Thread with dispatching them to their chosen target.
    /// </summary>
    internal class EventCache
    {
        readonly ITimekeeper  _timekeeper;

        readonly int _maxCacheTime;               // Preset time for the send interval in Milliseconds.

        readonly Dictionary<Type, Delegate> _sinks = new Dictionary<Type, Delegate>();        // eventType/event receiving method
        readonly List<System.EventArgs> _eventCache = new List<System.EventArgs>();                          // a collection of EventArgs
        readonly TimeTriggerEventQueueManager _timeTriggeredEventTrap = new TimeTriggerEventQueueManager();
        Action _beginUpdateSink;
        Action _endUpdateSink;

        readonly ClientUpdateRegulator _clientUpdateRegulator;
        private bool _forceSendAllEvents;
        private const int FreezeUpdateTimeout = 30000;


        public EventCache(ITimekeeper useTimekeeper , int maxCacheTime, ClientUpdateRegulator clientUpdateRegulator)
        {
            _timekeeper = useTimekeeper;
            _maxCacheTime = maxCacheTime;
            _clientUpdateRegulator = clientUpdateRegulator;
        }
        public EventCache(int maxCacheTime, ClientUpdateRegulator clientUpdateRegulator)
            : this(new Timekeeper(), maxCacheTime, clientUpdateRegulator)
        {
        }

        public void InstallEventSink<T>(Action<T> sinkProcedure) where T : System.EventArgs
        {
            lock (this)
                _sinks[typeof(T)] = sinkProcedure;
        }

        /// <summary>
        /// Check if its time to send events, and send them if so.
        /// This is for the client time critical execution thread.  In the thread that generate the events we don't
        /// know if there is a send thread waiting on this.
        /// </summary>
        private void DoCheckTimeToSend()
        {
            // Elapsed time is counted from the first cached check after the last send, not from
            // any fixed clock.
            if (_timekeeper.ElapsedMilliseconds >= _maxCacheTime)
            {
                //send the curve on a new thread!  Time is elapsed or time triggered event
                if (!FlushMyEvents(this._forceSendAllEvents))
                {
                    // While updates are frozen, events are held until the elapsed time reaches 30
                    // seconds, then sent anyway.
                    if (_timekeeper.ElapsedMilliseconds < FreezeUpdateTimeout)
                    {
                        return;
                    }
                    FlushMyEvents(true);
                }
                _timekeeper.Restart();
            }
            else if (!_timekeeper.IsRunning)
            {      // we only get one chance to start it.  If the thread was using it's awake time or has handled the event, the stopwatch is reset in FlushMyEvents(  )
                _timekeeper.Start();
            }
        }

        /// <summary>
        /// thread: method sending thread
        /// We check to see if we should send the method or if its time to send cached events
        /// Place EventArgs on the queue, if its a curve done, cycle done, or similar send it now, else cache it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void FireOrCacheEvent(System.EventArgs e)
        {
            lock(this)
            {//Make sure the event sink exists, else throw an exception.
                // A sink must be installed for the event type first; otherwise FlushMyEvents could
                // not dispatch the event.
                if(!_sinks.ContainsKey(e.GetType())) throw new ArgumentException("Argument type handler not installed");

                //Always send it out, never save it!
                if (e is CurveReadyEventArgs || e is CycleReadyEventArgs || e is RunReadyEventArgs)
                {
                    this._forceSendAllEvents = true;
                }

                // The trap may hold the event back or release earlier ones; only what it returns
                // is cached.
                foreach(System.EventArgs erg in _timeTriggeredEventTrap.ProcessEvent(e))
                {
                    _eventCache.Add(erg);
                }

                DoCheckTimeToSend();
            }
        }

        // thread: client worker thread, that executes the methods
        public void CheckTimeToSend()
        {
            lock(this)
                DoCheckTimeToSend();
        }

        /// <param name="forceSend">Send even if client updates are frozen.</param>
        /// <returns>false if data has not been sent and must be sent later, true otherwise</returns>
        bool FlushMyEvents(bool forceSend)
        {
            if(_eventCache.Count == 0)return true;      // Sent it all okay
            if (this._clientUpdateRegulator.FreezeUpdates && !forceSend)
            {
                return false;
            }

            _beginUpdateSink?.Invoke();
            foreach(System.EventArgs theEventArg in _eventCache)
            {
                if (theEventArg is MethodBaseEventArgs mbe)        // never remove this it is still used to detect if an event has been sent.!!
                    lock (mbe)
                        mbe.HasBeenSent = true;
                // Runs synchronously while the lock is held, so a slow sink delays every producer.
                _sinks[theEventArg.GetType()].DynamicInvoke(new object[] { theEventArg });      // This will block until the main thread has sent the RunEvent object.
            }
            _eventCache.Clear();
            // Cleared only after a real send, so a force request survives a flush that was
            // refused.
            this._forceSendAllEvents = false;
            _endUpdateSink?.Invoke();
            return true;
        }

        public void Flush()
        {
            lock(this)
            {
                foreach(System.EventArgs erg in _timeTriggeredEventTrap.Flush())
                {
                    _eventCache.Add(erg);
                }
                FlushMyEvents(this._forceSendAllEvents);
                _timekeeper.Reset();
            }
            
        }

        public void InstallUpdateNotificationSinks(Action beginUpdateSink, Action endUpdateSink)
        {
            lock(this)
            {
                _beginUpdateSink = beginUpdateSink;
                _endUpdateSink = endUpdateSink;
            }
        }
    }
}
