/*
 * A view model with no state of its own; its dispose override marks it disposed, so a repeated
 * call returns before reaching the base dispose.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.ViewModels
{
    public class MissingDatabaseConnectionViewModel : ValidationBase
    {
        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            
            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
