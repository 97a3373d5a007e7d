/*
 * Owns the AssayManagerService instance that the readers and writers reach through it, and
 * forwards the service's ContextRenewed event to an IServiceInstanceHandlerCallback.
 * ResetAssayManagerService replaces the service with a fresh one built from the session's
 * connection string and moves the event subscription across. Disposing releases the current
 * service once.
 */
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Data.Service.AssayManagerService;
using System;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public class ServiceInstanceHandler : IDisposable
    {
        private readonly DatabaseSessionInfo _databaseSession;
        private readonly IServiceInstanceHandlerCallback _callback;
        private bool _disposed;

        internal AssayManagerService AssayManagerService { get; private set; }

        internal ServiceInstanceHandler(AssayManagerService assayManagerService, DatabaseSessionInfo securityHandler, IServiceInstanceHandlerCallback callback)
        {
            AssayManagerService = assayManagerService;
            _databaseSession = securityHandler;
            _callback = callback;
            // A null service is accepted and then left without a subscription.
            if (AssayManagerService != null)
            {
                AssayManagerService.ContextRenewed += OnContextRenewed;
            }
        }

        internal virtual void ResetAssayManagerService(bool triggerContextRenewed)
        {
            // Unsubscribing first keeps the old instance from calling back after it is replaced.
            AssayManagerService.ContextRenewed -= OnContextRenewed;
            AssayManagerService?.Dispose();
            AssayManagerService = new AssayManagerService(_databaseSession.ConnectionString);
            AssayManagerService.ContextRenewed += OnContextRenewed;
            if (triggerContextRenewed)
            {
                // Lets callers announce the new instance to the callback as if its context had
                // been renewed.
                OnContextRenewed(AssayManagerService);
            }
        }

        private void OnContextRenewed(AssayManagerService service)
        {
            _callback.OnContextRenewed(service);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            // With disposing false only the flag is set; the service is released solely on the
            // explicit Dispose path.
            if (disposing && (AssayManagerService != null))
            {
                AssayManagerService.Dispose();
                AssayManagerService = null;
            }

            _disposed = true;
        }
    }
}
