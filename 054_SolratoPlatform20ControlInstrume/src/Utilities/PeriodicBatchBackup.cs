/*
 * Calls BackupIfNeeded on every registered IBackup from a System.Threading.Timer callback, which
 * runs on a thread-pool thread. The timer is one-shot and is re-armed at the end of each tick, so
 * ticks never overlap and the gap between them is the period plus the time spent backing up. A
 * lock on the instance guards the list during the tick and in Add and Clear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Internals;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    internal  class PeriodicBatchBackup : IDisposable
    {
        readonly TimeSpan _backupPeriod;
        Timer _timer;
        List<IBackup> _backupBatch = new List<IBackup>();

        public PeriodicBatchBackup(TimeSpan backupPeriod)
        {
            _backupPeriod = backupPeriod;
            // The due time is the period and the repeat period is zero, so the first tick comes
            // one period after construction and no later tick happens unless the timer is
            // re-armed.
            _timer = new Timer(TimerProcedure, null, backupPeriod, TimeSpan.Zero);
        }
        
        void TimerProcedure(object state)
        {
            try
            {
                lock(this)
                {
                    foreach (var item in _backupBatch)
                    {
                        // The return value is ignored; each item decides for itself whether a
                        // write is due.
                        item.BackupIfNeeded();
                    }
                }
            }
            finally
            {
                // Re-arms in finally so an exception from one backup does not stop future ticks.
                // After Dispose, Change throws ObjectDisposedException, which is ignored here.
                try
                {
                    _timer.Change(_backupPeriod, TimeSpan.Zero);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        public void Clear()
        {
            lock(this)
            {
                _backupBatch.Clear();
            }
        }

        public void Add(IBackup backup)
        {
            lock(this)
            {
                _backupBatch.Add(backup);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_timer", Justification = "Bug in CA, cannot handle .? operator")]
        public void Dispose()
        {
            _timer?.Dispose();
        }
    }
}
