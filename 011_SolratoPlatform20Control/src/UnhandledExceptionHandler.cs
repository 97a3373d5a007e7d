/*
 * Subscribes to WPF dispatcher and AppDomain unhandled exceptions, logs each one and shows at most
 * one error dialog at a time. Dispatcher exceptions are marked handled so the app keeps running.
 * AppDomain exceptions are only processed when the runtime is not terminating. IsMessageBoxVisible
 * blocks re-entry while a dialog is open.
 */
namespace Solrato.Platform20.Control
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Resources.Exceptions;

    /// <summary>
    /// Handles all unhandled exceptions during run of application. 
    /// Logs to exception log and shows a message box to the user.
    /// </summary>
    internal class UnhandledExceptionHandler
    {
        /// <summary>
        /// While set, incoming exceptions are dropped entirely, not even logged.
        /// </summary>
        protected bool IsMessageBoxVisible { get; set; }

        private IExceptionHandler ExceptionHandler { get; }

        private ILogHandler LogManager { get; }

        /// <summary>
        /// A fresh logger is fetched from the log manager on each access.
        /// </summary>
        private ILogger Logger
        {
            get
            {
                return LogManager.GetLogger(GetType());
            }
        }

        private IDialogService DialogService { get; }

        public UnhandledExceptionHandler(
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler,
            IDialogService dialogService)
        {
            ExceptionHandler = exceptionHandler;
            LogManager = logHandler;
            DialogService = dialogService;
        }

        public void Run(Application app)
        {
            app.DispatcherUnhandledException +=
                (sender, e2) =>
                {
                    HandleException(e2.Exception);
                    // Marking it handled stops the dispatcher exception from ending the
                    // application.
                    e2.Handled = true;
                };

            AppDomain.CurrentDomain.UnhandledException +=
                (sender, e2) =>
                {
                    // Exceptions that will terminate the process are skipped altogether.
                    if (!e2.IsTerminating)
                    {
                        HandleException(e2.ExceptionObject);
                    }
                };
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void HandleException(object exceptionObject)
        {
            if (IsMessageBoxVisible ||
                exceptionObject == null)
            {
                return;
            }

            // For an Exception, ToString includes the type, message and stack trace.
            var message = exceptionObject.ToString();
            var ex = exceptionObject as Exception;

            if (ex != null)
            {
                ExceptionHandler.LogException(ex);

                // Exceptions with this COM error code are logged but get no dialog.
                if ((ex as COMException)?.ErrorCode == -2147221040)
                {
                    // swallow spurious clipboard access error
                    return;
                }
            }
            else
            {
                // Objects that are not an Exception are only written to the logger.
                Logger.Error(message);
            }

            IsMessageBoxVisible = true;

            try
            {
                if (ex != null)
                {
                    KnownExceptionHandler.HandleException(ex, DialogService);
                }
                else
                {
                    // Capped at 2500 characters; a 4000-character text shows only its first 2500.
                    DialogService.ShowMessageBoxError(message.Substring(0, Math.Min(message.Length, 2500)));
                }

                try
                {
                    // Forces the main window to redo its layout after the dialog. A null
                    // MainWindow also ends up in the catch below.
                    Application.Current.MainWindow.InvalidateArrange();
                    Application.Current.MainWindow.UpdateLayout();
                }
                catch
                {
                    // stop internal errors from crashing program
                }
            }
            finally
            {
                // Reset in finally so that a failing dialog cannot leave future exceptions
                // permanently suppressed.
                IsMessageBoxVisible = false;
            }
        }
    }
}
