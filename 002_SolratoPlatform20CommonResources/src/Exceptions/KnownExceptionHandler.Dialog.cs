using System;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Common.Resources.Exceptions
{
    public static partial class KnownExceptionHandler
    {
        /// <summary>
        /// Tells the user of a failure: the exception's own message is shown as an error.
        /// </summary>
        public static void HandleException(Exception exception, IDialogService dialogService)
        {
            dialogService.ShowMessageBoxError(exception.Message);
        }
    }
}
