/*
 * Turns error messages into notifications in a NotificationManager, posting those with an error
 * severity as alerts and those with a warning severity as reminders, each under a fixed heading.
 * CreateDefault supplies the usual split between the two groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Notifications;

namespace Solrato.Platform20.Common.RecoverableErrors
{
    public sealed class ErrorReportingFacade
    {
        public ErrorReportingFacade(NotificationManager notificationManager, IEnumerable<Severity> severitiesDeemedErrors, IEnumerable<Severity> severitiesDeemedWarnings, string heading)
        {
            NotificationManager = notificationManager ?? throw new ArgumentNullException(nameof(notificationManager));
            Heading = heading ?? throw new ArgumentNullException(nameof(heading));
            ErrorSeverities = severitiesDeemedErrors?.ToHashSet() ?? throw new ArgumentNullException(nameof(severitiesDeemedErrors));
            WarningSeverities = severitiesDeemedWarnings?.ToHashSet() ?? throw new ArgumentNullException(nameof(severitiesDeemedWarnings));
        }

        private NotificationManager NotificationManager { get; }

        private string Heading { get; }

        private HashSet<Severity> ErrorSeverities { get; }

        private HashSet<Severity> WarningSeverities { get; }

        public void NotifyOfErrors(IEnumerable<ErrorMessage> errors)
        {
            // Errors is enumerated once per group, so a severity in both sets is posted twice,
            // once as an alert and once as a reminder, and a severity in neither set is not posted
            // at all.
            foreach(var error in errors.Where(error => ErrorSeverities.Contains(error.Severity)))
            {
                NotificationManager.AddNotificationAlert(new DoNothingNotificationHandler(Heading, error.Message), true);
            }
            foreach(var error in errors.Where(error => WarningSeverities.Contains(error.Severity)))
            {
                NotificationManager.AddNotificationReminder(new DoNothingNotificationHandler(Heading, error.Message), true);
            }
        }

        public static ErrorReportingFacade CreateDefault(NotificationManager notificationManager, string heading) =>
            new(notificationManager, new[] {Severity.Error, Severity.Exception}, new[] {Severity.Info, Severity.Debug, Severity.Warning}, heading);
    }
}
