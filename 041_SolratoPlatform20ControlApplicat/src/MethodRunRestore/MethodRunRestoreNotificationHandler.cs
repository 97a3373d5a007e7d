/*
 * Carries out the two actions of a restore alert: restore copies the backed-up run file into the
 * database on a worker thread behind an indeterminate progress dialog, and cancel deletes the
 * backup file. HandleNotification starts the restore without waiting for it and returns at once.
 * The alert is removed through the close callback only after a successful restore; otherwise an
 * error box is shown and the alert stays. After a successful save, a non-empty chip handler id
 * returned by RestoreService is passed to the control software to refresh the current chip.
 */
using System;
using System.Threading.Tasks;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.ApplicationManagement.Properties;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.ApplicationManagement.MethodRunRestore
{
    public class MethodRunRestoreNotificationHandler : INotificationHandler
    {
        private readonly Run _run;
        private readonly IControlSoftware _controlSoftware;
        private readonly IProgressService _progressService;
        private readonly CloseNotificationCallback _closeNotificationCallback;
        private readonly string _databaseConnectionString;
        private readonly IDialogService _dialogService;

        public string Heading { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Not set by this class, so it stays Guid.Empty unless a caller assigns it.
        /// </summary>
        public Guid NotificationId { get; set; }

        public MethodRunRestoreNotificationHandler(string heading, string description, Run run, IControlSoftware controlSoftware, IProgressService progressService, CloseNotificationCallback closeNotificationCallback, string databaseConnectionString, IDialogService dialogService)
        {
            Heading = heading;
            Description = description;
            _run = run;
            _controlSoftware = controlSoftware;
            _progressService = progressService;
            _closeNotificationCallback = closeNotificationCallback;
            _databaseConnectionString = databaseConnectionString;
            _dialogService = dialogService;
        }


        /// <summary>
        /// The returned result does not reflect the restore outcome. With a progress service it is
        /// a new default result, returned before the restore finishes. Without one, nothing is
        /// restored and Success is false.
        /// </summary>
        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            RestoreDatabaseWithProgress(notification);

            if (_progressService == null)
            {
                return new NotificationHandlingResult
                {
                    Success = false
                };
            }
            return new NotificationHandlingResult();
        }

        /// <summary>
        /// Being async void, it runs up to its first await and then hands control back to
        /// HandleNotification. The remaining steps continue later on the captured context.
        /// </summary>
        private async void RestoreDatabaseWithProgress(Notification notification)
        {
            if (_progressService == null)
            {
                return;
            }

            NotificationHandlingResult result = await ShowProgressDialog(async () =>
            {
                // Task.Run moves the database work off the calling thread, and
                // ConfigureAwait(true) resumes on the captured context, so the close callback and
                // the message box run there.
                return await Task.Run(()=> RestoreFileToDatabase()).ConfigureAwait(true);
            }, "Restore", _run.Name).ConfigureAwait(true);
            
            // Once done with the restore, we need to close the notification pop up window
            if (result.Success == true)
            {
                _closeNotificationCallback(notification);
            }
            else
            {
                _dialogService.ShowMessageBoxError(result.ErrorText);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private NotificationHandlingResult RestoreFileToDatabase()
        {
            // Filled by SaveRunFileToDatabase, and Guid.Empty means no chip refresh is done.
            Guid newChipHandlerId;
            // The command timeout is taken from application settings.
            if (RestoreService.SaveRunFileToDatabase(_databaseConnectionString, _run.RunId,
                Settings.Default.RestoreCommandTimeOut, out newChipHandlerId))
            {
                // We need to refresh the current chip with the new chip handler id
                try
                {
                    if (newChipHandlerId != Guid.Empty)
                    {
                        _controlSoftware.RefreshCurrentChipWithChipHandler(newChipHandlerId);
                    }
                }
                catch (Exception eRefreshChip)
                {
                    LogManager.GetLogger(this)?.Error(eRefreshChip);
                }
                return new NotificationHandlingResult();
            }
            else
            {
                return new NotificationHandlingResult
                {
                    Success = false,
                    ErrorText = "Failed to restore the run. Please ensure the database connection works and retry."
                };
            }
        }

        /// <summary>
        /// Show runs before the action starts and Close runs in finally, so the dialog closes both
        /// on success and when the action throws.
        /// </summary>
        private async Task<T> ShowProgressDialog<T>(Func<Task<T>> action, string title, string message)
        {
            try
            {
                _progressService.Show(title, message, false);

                _progressService.UpdateIndeterminate();

                return await action.Invoke().ConfigureAwait(true);
            }
            finally
            {
                _progressService.Close();
            }
        }

        /// <summary>
        /// Only deletes the backup by run id; this method does not remove the alert itself.
        /// </summary>
        public void CancelNotification(Notification notification)
        {
            RestoreService.DeleteFile(_run.RunId);
        }
    }
}
