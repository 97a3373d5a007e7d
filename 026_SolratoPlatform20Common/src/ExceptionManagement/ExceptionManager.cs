/*
 * Gives static access to an IExceptionHandler. It comes from the service locator when one was set
 * through the importing constructor, and otherwise from a locally created ExceptionHandler.
 */
using System.ComponentModel.Composition;
using Solrato.Platform20.Common.Services;
using InvalidEnumArgumentException = System.ComponentModel.InvalidEnumArgumentException;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    [Export(typeof(ExceptionManager))]
    public class ExceptionManager
    {
        [ImportingConstructor()]
        public ExceptionManager(IServiceLocator serviceLocator)
        {
            _serviceLocator = serviceLocator;
        }

        [Import]
        private static IServiceLocator _serviceLocator;

        public static IExceptionHandler Instance
        {
            get
            {
                // Without a locator, one ExceptionHandler is created on first use and then reused.
                if (_serviceLocator == null)
                    return _handler ?? (_handler = new ExceptionHandler());

                // With a locator, the handler is looked up on every access; a null result falls
                // back to a new handler.
                _handler = _serviceLocator.GetExportedValue<IExceptionHandler>();
                return _handler ?? (_handler = new ExceptionHandler());
            }
        }

        private static IExceptionHandler _handler;
    }
}
