/*
 * Tracks which user holds a single-user lock shared between processes, through a named
 * InterProcessSharedDataSpace of strings. The constructor reads any current owner into User.
 * TryLock asks the shared space to store a user only if it holds none, and succeeds only when the
 * reported owner matches the requested name. The value is kept as one text line, which Writer
 * writes and Reader reads back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Solrato.Platform20.Common.Concurrency;

namespace Solrato.Platform20.Common.Processes
{
    /// <summary>
    /// This class manages locking of single user
    /// </summary>
    public class CurrentRunningUserLock : IDisposable
    {
        public const string SolratoApplicationLockName = "Solrato Single User Application Lock";
        /// <summary>
        /// Each read or write of the shared value waits at most ten seconds.
        /// </summary>
        private static TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private InterProcessSharedDataSpace<string> _data;

        public CurrentRunningUserLock()
        {
            _data = new InterProcessSharedDataSpace<string>(SolratoApplicationLockName, 10000L,
                Reader,
                Writer);
            string user;
            // If the read does not succeed within the timeout, User stays null.
            if (_data.TryGet(Timeout, out user))
            {
                User = user;
            }
        }

        /// <summary>
        /// Current lock user
        /// </summary>
        public string User { get; private set; }

        /// <summary>
        /// Try to lock a user
        /// </summary>
        /// <param name="user">User to lock</param>
        /// <returns>true if lock OK</returns>
        public bool TryLock(string user)
        {
            string actualOwner;
            // Both conditions must hold, and the names are compared case-sensitively, so "Alice"
            // and "alice" count as different users.
            var lockOk = _data.TrySetIfEmpty(user, Timeout, out actualOwner) && StringComparer.Ordinal.Equals(user, actualOwner);
            // User takes the reported owner even when the lock fails, so a caller can see who
            // holds it.
            User = actualOwner;
            return lockOk;
        }

        private string Reader(Stream s)
        {
            // Only the first line is read, matching the single line Writer stores.
            return new StreamReader(s).ReadLine();
        }

        private void Writer(Stream s, string str)
        {
            var sw = new StreamWriter(s);
            sw.WriteLine(str);
            // StreamWriter buffers, so Flush is what actually puts the text into the stream.
            sw.Flush();
        }

        #region IDisposable

        private bool disposedValue;

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_data",
            Justification = "It calls the requested method (when applicable)")]
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls release the shared space only once.
            if (!disposedValue)
            {
                _data?.Dispose();
                disposedValue = true;
            }
        }

        ~CurrentRunningUserLock()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
