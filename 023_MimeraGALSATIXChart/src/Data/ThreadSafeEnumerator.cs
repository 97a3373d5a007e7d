namespace Mimera.GALSATIX.Chart.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Enumerator that holds the collection's read lock from creation until it is disposed.
    /// </summary>
    /// <typeparam name="T">Data Type</typeparam>
    public class ThreadSafeEnumerator<T> : IEnumerator<T>
    {
        private readonly IEnumerator<T> innerEnumerator;

        private ReaderWriterLockSlim innerDataLock;

        public ThreadSafeEnumerator(IEnumerator<T> innerEnumerator, ReaderWriterLockSlim innerDataLock)
        {
            this.innerEnumerator = innerEnumerator;
            this.innerDataLock = innerDataLock;
            this.innerDataLock.EnterReadLock();
        }

        public T Current
        {
            get { return this.innerEnumerator.Current; }
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            return this.innerEnumerator.MoveNext();
        }

        public void Reset()
        {
            this.innerEnumerator.Reset();
        }

        public void Dispose()
        {
            // The lock is released once; a second Dispose does nothing.
            if (this.innerDataLock != null)
            {
                this.innerDataLock.ExitReadLock();
                this.innerDataLock = null;
            }
        }
    }
}
