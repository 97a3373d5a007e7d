/*
 * Base view model that takes a service locator and uses it at construction to fetch the dialog
 * service and a logger named for the runtime type of the derived class. Dispose drops all three
 * references before calling the base Dispose.
 */
using System;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Common.ViewModels
{
    public class ViewModelWithServiceLocatorBase : ValidationBase
    {
        protected IServiceLocator ServiceLocator { get; private set; }
        public ILogger Logger { get; set; }
        protected IDialogService DialogService { get; set; }

        /// <summary>
        /// The null check runs before any lookup, so a missing locator fails with
        /// ArgumentNullException and not a later null dereference.
        /// </summary>
        protected ViewModelWithServiceLocatorBase(IServiceLocator serviceLocator)
        {
            if (serviceLocator == null)
            {
                throw new ArgumentNullException("serviceLocator");
            }

            ServiceLocator = serviceLocator;
            DialogService = serviceLocator.GetExportedValue<IDialogService>();
            // GetType() returns the runtime type, so each derived view model gets a logger for its
            // own class, not for this base.
            Logger = serviceLocator.GetExportedValue<ILogHandler>().GetLogger(GetType());
        }

        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Set large objects to null.

                    ServiceLocator = null;
                    DialogService = null;
                    Logger = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
