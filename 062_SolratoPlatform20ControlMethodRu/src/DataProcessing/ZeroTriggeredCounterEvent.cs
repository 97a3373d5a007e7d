namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Synchronization utility used to trigger an event when a counter reaches zero or below.
    /// </summary>    
    public class ZeroTriggeredCounterEvent : IDisposable
    {
        private int _counter;
        private bool _isDisabledAfterReset;
        private ManualResetEventSlim _event;
        private readonly int _delayTimeMilliseconds;
        private bool _disposed = false;

        /// <summary>
        /// Gets a WaitHandle that is signalled whenever the counter is zero or less.
        /// </summary>
        public WaitHandle WaitHandle
        {
            get { return this._event.WaitHandle; }
        }

        /// <summary>
        /// Gets a value whether the underlying ManualResetEvent is currently signaled.
        /// </summary>
        public bool IsSignaled
        {
            get { return this._event.IsSet; }
        }

        /// <summary>
        /// Gets the value of the current counter.
        /// </summary>
        public int Counter
        {
            get { return this._counter; }
        }

        public ZeroTriggeredCounterEvent(int initialValue, int triggerDelayMilliseconds)
        {
            this._counter = initialValue;
            // The event starts set if the initial count is zero or less.
            this._event = new ManualResetEventSlim(initialValue <= 0);
            this._delayTimeMilliseconds = triggerDelayMilliseconds;
        }

        public int Increment()
        {
            lock (this)
            {
                // An increment turns decrements back on after a Reset.
                this._isDisabledAfterReset = false;
                this._counter++;
                if (_counter > 0)
                {
                    this._event.Reset();
                }
                return this._counter;
            }
        }

        [ExcludeFromCodeCoverage] // No idea to write a test that can raise an exception in this way.
        private static void IgnoreAnyExceptionsFromTask(Task t)
        {
            t.ContinueWith(
                delegate { },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void RaiseEvent()
        {
            if (this._delayTimeMilliseconds == 0)
            {
                this._event.Set();
                return;
            }
            // With a delay, the event is set only if the count is still zero or less when the
            // delay ends, so a quick increment cancels the signal. Errors in the task are observed
            // and ignored.
            IgnoreAnyExceptionsFromTask(Task.Factory.StartNew(
            () =>
            {
                // asynchronously wait for M milliseconds, check if the counter is still equal to zero: signal
                Thread.Sleep(this._delayTimeMilliseconds);
                lock (this)
                {
                    if (this._counter <= 0)
                    {
                        this._event.Set();
                    }
                }
            }));
        }

        public int Decrement()
        {
            lock (this)
            {
                // After a Reset, decrements are ignored until the next increment, so late releases
                // cannot push the count below zero.
                if (this._isDisabledAfterReset)
                {
                    return this._counter;
                }
                _counter--;
                if (this._counter <= 0)
                {
                    this.RaiseEvent();
                }
                return this._counter;
            }
        }

        public void Reset()
        {
            lock (this)
            {
                // Reset forces the count to zero and raises the event, with the same delay as a
                // decrement.
                this._isDisabledAfterReset = true;
                this._counter = 0;

                this.RaiseEvent();
            }
        }

        ~ZeroTriggeredCounterEvent()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed == true)
            {
                return;
            }

            // Only the event is released here; a delayed task still running after Dispose would
            // find the event field null.
            if (disposing == true)
            {
                if (this._event != null)
                {
                    this._event.Dispose();
                    this._event = null;
                }
            }

            this._disposed = true;
        }
    }
}
