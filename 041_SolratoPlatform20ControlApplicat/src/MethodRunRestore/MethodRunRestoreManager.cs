/*
 * Raises restore alerts for runs that exist only as local backup files. The constructor first
 * subscribes to the control software's failed-save event and then scans the given folder through
 * RestoreService, adding one alert per restorable run. Later failed saves each add an alert for
 * the run they report. Every alert carries a MethodRunRestoreNotificationHandler that gets the
 * shared connection string, progress and dialog services, plus a callback that removes the alert
 * from the same NotificationManager. Dispose unsubscribes from the event, while the finalizer only
 * marks the object disposed.
 */
#region Using references

using System;
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

#endregion

namespace Solrato.Platform20.Control.ApplicationManagement.MethodRunRestore
{
    public class MethodRunRestoreManager : IDisposable
    {
        /// <summary>
        /// The event source may be null, in which case no subscription or unsubscription happens
        /// and every handler is given null as well.
        /// </summary>
        private IControlSoftware _controlSoftware;
        private readonly NotificationManager _notificationManager;
        private IProgressService _progrssService;
        private bool _disposed;
        private string _databaseConnectionString;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// The folder scan runs synchronously inside the constructor, so alerts for existing
        /// backups are already in the notification manager when construction returns.
        /// </summary>
        public MethodRunRestoreManager(IControlSoftware controlSoftware, NotificationManager notificationManager, string pathToRestorableFilesFolder, IProgressService progressService, string databaseConnectionString, IDialogService dialogService)
        {
            _controlSoftware = controlSoftware;
            _notificationManager = notificationManager;
            _progrssService = progressService;
            this._databaseConnectionString = databaseConnectionString;
            _dialogService = dialogService;

            AddControlSoftwareEventListeners();

            // Find Runs to restore and create notifications
            FindRequiredRestoresAndCreateNotifications(pathToRestorableFilesFolder);
        }

        /// <summary>
        /// Passed to every handler so that a successful restore removes its own alert from the
        /// manager.
        /// </summary>
        private void CloseNotificationCallback(Notification notification) => _notificationManager.RemoveNotification(notification);

        private void AddControlSoftwareEventListeners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.MethodRunFailedToSaveToDatabase += ControlSoftwareMethodRunFailedToSaveToDatabase;
            }
        }

        private void RemoveControlSoftwareEventListeners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.MethodRunFailedToSaveToDatabase -= ControlSoftwareMethodRunFailedToSaveToDatabase;
            }
        }

        /// <summary>
        /// Each call adds a new alert for every run returned, including runs that already have an
        /// alert from an earlier call.
        /// </summary>
        public void FindRequiredRestoresAndCreateNotifications(string pathToRestorableFilesFolder)
        {
            List<Run> restorableRuns = RestoreService.GetRunsPossibleToRestore(pathToRestorableFilesFolder,
                _databaseConnectionString);

            CreateNotificationForRestorableRuns(restorableRuns);
        }

        public void CreateNotificationForRestorableRuns(List<Run> restorableRuns)
        {
            // A null list and an empty list both return without adding alerts.
            if (restorableRuns == null)
            {
                return;
            }

            if (restorableRuns.Count == 0)
            {
                return;
            }

            foreach (Run run in restorableRuns)
            {
                MethodRunRestoreNotificationHandler notificationHandler =
                    new MethodRunRestoreNotificationHandler("Run needs to be restored",

                        string.Format(CultureInfo.CurrentCulture,
                            "The run '{0}' completed at {1} is not stored in the database (since the database connection was lost during the run) but was backed up to a local file. Please ensure that the database connection works to restore the run to the database. If you choose to discard, the locally backed up run will be removed and cannot be restored to the database.", run.Name, run.StopDate), run,
                        _controlSoftware, _progrssService, this.CloseNotificationCallback, _databaseConnectionString, _dialogService);

                // The button labels and the discard confirmation text are the same as those used
                // for alerts raised by a failed save.
                _notificationManager.AddNotificationAlert(notificationHandler, true, "Restore", "Discard",
                    "Discard will remove the restorable run data which means it will be permanently lost. Proceed?");
            }
        }

        /// <summary>
        /// The run must be non-null, since its Name and StopDate are read to build the message.
        /// </summary>
        private void HandleMethodRunFailedToSaveToDatabase(Run run)
        {
            MethodRunRestoreNotificationHandler notificationHandler =
                new MethodRunRestoreNotificationHandler("Failed to save the ongoing run to the database",
                    string.Format(CultureInfo.CurrentCulture,
                        "The run {0} completed at {1} is not stored in the database. Please ensure that the database connection works and restore run to the database or discard the run",
                        run.Name, run.StopDate), run, _controlSoftware, _progrssService, this.CloseNotificationCallback,_databaseConnectionString, _dialogService);

            _notificationManager.AddNotificationAlert(notificationHandler, true, "Restore",
                "Discard", "Discard will remove the restorable run data which means it will be permanently lost. Proceed?");
        }

        #region IControlSoftware event handlers

        public void ControlSoftwareMethodRunFailedToSaveToDatabase(object sender,
            MethodRunFailedToSaveToDatabaseEventArgs args)
        {
            // A null args is ignored, while args.Run is passed on without a check.
            if (args != null)
                HandleMethodRunFailedToSaveToDatabase(args.Run);
        }

        #endregion

        /// <summary>
        /// The finalizer passes false, so it does not touch the event subscription and only sets
        /// the disposed flag.
        /// </summary>
        ~MethodRunRestoreManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing, and only the explicit Dispose path
        /// removes the event handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEventListeners();
                }

                _disposed = true;
            }
        }
    }
}
