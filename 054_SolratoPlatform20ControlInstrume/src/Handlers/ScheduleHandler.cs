/*
 * Keeps the instrument's clock and usage-alert schedule in step with the host while a connection
 * is up. Connect stores a background runner and starts an hourly timer. SetupAfterConnect marks
 * the handler online, sends the host time and starts a first schedule check. Each timer tick
 * starts another check, and its reply is parsed into schedule items and handed to the
 * notifications handler. Abort and Disconnect stop further commands. Disconnect also disposes the
 * timer and runner.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;
using InstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentBackgroundRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// The timer and runner are released in Disconnect rather than through IDisposable on this
    /// class.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal sealed class ScheduleHandler : IInstrumentModuleHandler
    {
        /// <summary>
        /// Created in Connect and set to null in Disconnect. TimerProcedure uses the null value to
        /// detect a tick that arrives after disconnect.
        /// </summary>
        private Timer _timer;
        private IInstrumentBackgroundRun _backgroundRunner;
        private INotificationsIO _notifications;

        internal bool IsServiceModeEnabled { get; set; }

        /// <summary>
        /// Set by Abort and cleared by the next Connect. While set, no background command is
        /// started and check results are dropped.
        /// </summary>
        bool _isAborted;

        public bool IsOnline { get; private set; }
        public ModuleHandlerState ModuleHandlerState { get; set; }

        /// <summary>
        /// OnCheckScheduleReady writes to _notifications, so this must run before any schedule
        /// check can complete.
        /// </summary>
        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
            _notifications = handlerManager.GetModuleHandler<NotificationsHandler>();
        }

        internal void Connect(IInstrumentBackgroundRun runner)
        {
            _backgroundRunner = runner;
            // The first tick comes one hour after connecting and then every hour. The immediate
            // check comes from SetupAfterConnect instead.
            _timer = new Timer(TimerProcedure, null, TimeSpan.FromHours(1), TimeSpan.FromHours(1));
            _isAborted = false;
        }

        public void Connect(InstrumentAddress address, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
            Connect(new InstrumentBackgroundRun(address));
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
            // IsOnline is set before the commands below because StartInstrumentBackgroundCommand
            // silently drops commands while offline.
            IsOnline = true;
            SynchronizeInstrumentTime();
            StartCheckSchedule();
        }

        public bool Abort()
        {
            _isAborted = true;
            return true;
        }

        public void Disconnect()
        {
            // Calling this before Connect, or a second time, returns without touching the timer.
            if (_backgroundRunner == null)
            {
                return;
            }

            IsOnline = false;

            _timer.Dispose();
            _timer = null;

            _backgroundRunner.Dispose();
            _backgroundRunner = null;
        }

        /// <summary>
        /// Subtracts the time of day from 24 hours. For example, 22:30 gives 01:30 and exactly
        /// midnight gives a full day.
        /// </summary>
        internal static TimeSpan CalculateTimeToMidnight(DateTime now)
        {
            var timeOfDay = now.TimeOfDay;
            return TimeSpan.FromDays(1).Subtract(timeOfDay);
        }

        private void StartInstrumentBackgroundCommand(string commandLine, ReadyCallbackHandler readyHandler)
        {
            var instrumentRun = _backgroundRunner;
            // The field is read once into a local so that the null check and the Start call use
            // the same runner.
            if (instrumentRun == null || _isAborted || !IsOnline)
            {
                return;
            }

            instrumentRun.Start(commandLine, readyHandler);
        }

        public void SynchronizeInstrumentTime()
        {
            var now = DateTime.Now;
            // Builds zero-padded year-month-day and hour:minute:second fields joined by a
            // semicolon, from local time. The null callback means the result is not checked.
            var command = string.Format(CultureInfo.InvariantCulture, "datetime -n{0:D4}-{1:D2}-{2:D2};{3:D2}:{4:D2}:{5:D2}",
                now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            StartInstrumentBackgroundCommand(command, null);
        }

        public void StartCheckSchedule()
        {
            // On the instrument, a set DisableNextReminder flag is cleared instead of fetching
            // alerts for this check. Otherwise GetUsageAlerts runs with "s" in service mode or "u"
            // in user mode.
            var args = "IF GetStatus(\"DisableNextReminder\",false) THEN status DisableNextReminder=false -vb "
                    + "ELSE GetUsageAlerts %E{RecordHeader} " + (IsServiceModeEnabled ? "s" : "u");
            StartInstrumentBackgroundCommand(args, OnCheckScheduleReady);
        }

        private void OnCheckScheduleReady(ExitCode exitCode, string output)
        {
            // Aborted and offline results are ignored quietly. Other errors are reported, but the
            // output is still parsed below.
            if (exitCode.IsError)
            {
                if (exitCode.IsAborted || exitCode.IsOffline)
                {
                    return;
                }

                RunTimeError.ReportError("Check schedule", exitCode);
            }

            // A reply that arrives after Disconnect or Abort is discarded so that stale alerts are
            // not published.
            if (!IsOnline || _isAborted)
            {               
                return;
            }

            // Parse the instrument data
            var alerts = ScheduleItemParser.Parse(output);
            // Parse throws FormatException on any malformed line, so one bad line discards the
            // whole batch and the exception leaves this callback.
            _notifications.UpdateScheduleNotifications(alerts);
        }


        private void TimerProcedure(object state)
        {
            // The null check skips a tick that fires after Disconnect has cleared _timer.
            lock (this)
            {
                if (_timer == null)
                {
                    // Sometimes the timer fires after disconnect.
                    return;
                }

                StartCheckSchedule();
            }
        }
    }
}
