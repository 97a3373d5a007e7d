/*
 * Holds the one DatabaseContext that the service's readers and writers share, and can replace it
 * after a failed save. TrySaveAndUndoOnFailure commits; on an update, concurrency or
 * lost-connection failure it disposes the context, creates a new one and notifies the callback
 * before rethrowing, so all pending changes are dropped.
 */
using System;
using Solrato.Platform20.Common.Resources.Exceptions;

namespace Solrato.Platform20.DAL.Data.Service.AssayManagerService
{
    public class ContextManager : IDisposable
    {
        private readonly IContextManagerCallback _callback;

        /// <summary>
        /// Returns the current instance on each access; this changes after a renewal and is null
        /// after Dispose.
        /// </summary>
        internal DatabaseContext Context => _context;

        private DatabaseContext _context;

        internal ContextManager(string connectionString, IContextManagerCallback callback)
            : this(new DatabaseContext(connectionString), callback)
        {
        }

        internal ContextManager(DatabaseContext context, IContextManagerCallback callback)
        {
            _callback = callback;
            _context = context;
        }

        public int TrySaveAndUndoOnFailure()
        {
            try
            {
                return ContextExceptionHandling.CatchKnownExceptions(() => _context.SaveChanges());
            }
            catch (Exception ex) when (ex is DatabaseUpdateFailedException || ex is DatabaseConcurrencyException || ex is DatabaseLostConnectionException)
            {
                _context?.Dispose();
                // The new context is built from UsedConnectionString, whatever context the
                // constructor received.
                _context = new DatabaseContext(DatabaseContext.UsedConnectionString());
                _callback.ContextRenewed();

                // Rethrows so the caller still learns that the save failed, with the context
                // already renewed.
                throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void  Dispose(bool disposing)
        {
            if (!disposing)
                return;

            if (_context == null)
                return;

            _context.Dispose();
            _context = null;
        }
    }
}
