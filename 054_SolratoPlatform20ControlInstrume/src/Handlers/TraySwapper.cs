/*
 * Coordinates loading, unloading and jam recovery of autosampler trays on hotel shelves, running
 * each instrument sequence only after checking shelf-sensor state, a door lock and user
 * confirmations. Each public Try method wraps a private worker with debug entry and exit logs. The
 * worker locks the instance and rejects use after disposal. It then asks the Get*Activities
 * helpers which user actions are still pending, and runs a sequence command through the runner
 * only when none remain and the door lock was obtained. A failed command's exit code becomes a
 * pending user activity, or an exception when it has no mapping. TrayOnShelf, LoadedTray,
 * TrayJammed and the sensor flags are set from outside and read by the checks, while
 * _lastLoadedTrayNumber carries the last requested position from a change into jam recovery.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Tray operations and disposal all lock on the instance itself, so a change, unload, jam
    /// recovery and Dispose never overlap on the same swapper.
    /// </summary>
    internal class TraySwapper : IDisposable
    {
        /// <summary>
        /// Return and change append the tray number after a space, so tray 2 gives "sequence -q
        /// ReturnTray.seq 2"; the jam sequence is sent with no argument.
        /// </summary>
        private const string CommandReturnTray = "sequence -q ReturnTray.seq";
        private const string CommandChangeTray = "sequence -q ChangeTray.seq";
        private const string CommandJammedTray = "sequence -q JammedTray.seq";
        /// <summary>
        /// Passed unchanged as the timeout of every runner call made here.
        /// </summary>
        private const int TimeoutForCommands = 600000;

        /// <summary>
        /// _enabledDoorLock keeps the injected lock so EnableDoorLock can switch back to it;
        /// _doorLock is the lock actually used and may be a DisabledDoorLock instead.
        /// </summary>
        private IDoorLock _enabledDoorLock;
        private IDoorLock _doorLock;
        private IInstrumentRun _runner;
        private readonly IRackSensorStateMonitor _rackSensorMonitor;
        private readonly ILogger _logger;
        /// <summary>
        /// Read only when a change runs on an instrument without a removable tray, where it is
        /// handed to the rack sensor monitor.
        /// </summary>
        private string _requiredReagentRackName;
        /// <summary>
        /// Written by every change request that isn't already satisfied, before any check, so jam
        /// recovery knows the last position asked for even when that change failed; it stays 0
        /// until the first such request.
        /// </summary>
        private int _lastLoadedTrayNumber;

        /// <summary>
        /// Indexed by shelf number between MinShelf and MaxShelf; the checks here treat true at a
        /// position as that shelf's sensor reporting true.
        /// </summary>
        public HotelShelves TrayOnShelf { get; set; } = new HotelShelves(2, true);

        /// <summary>
        /// When false, load and unload checks still report a jam, but no shelf-based load, unload
        /// or jam activity is requested.
        /// </summary>
        public bool IsTraySensorsWorking { get; set; }

        public LoadedAutosamplerTray LoadedTray { get; set; }

        /// <summary>
        /// With removable trays, a change checks the hotel's unload and load state and jam recovery
        /// looks at every shelf; without them, the rack sensor monitor supplies the unload side and
        /// jam recovery checks only the last requested tray.
        /// </summary>
        public bool HasRemovableTray { get; set; } = true;
        public bool TrayJammed { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Enabled means the active lock is the injected one, compared by reference; setting false
        /// swaps in a DisabledDoorLock and setting true restores the injected lock.
        /// </summary>
        public bool EnableDoorLock
        {
            get { return ReferenceEquals(this._enabledDoorLock, this._doorLock); }
            set { this._doorLock = value ? this._enabledDoorLock : new DisabledDoorLock(); }
        }

        /// <summary>
        /// Both lock fields start as the injected lock, so the door lock begins enabled, and the
        /// tray sensors are assumed to work until told otherwise.
        /// </summary>
        public TraySwapper(IDoorLock doorLock, IInstrumentRun runner, IRackSensorStateMonitor rackSensorMonitor)
        {
            this._logger = LogManager.GetLogger<TraySwapper>(this);
            this._doorLock = doorLock;
            this._enabledDoorLock = doorLock;
            this._runner = runner;
            this._rackSensorMonitor = rackSensorMonitor;
            this.IsTraySensorsWorking = true;
        }

        public void SetRequiredReagentRack(string rack2Name)
        {
            this._requiredReagentRackName = rack2Name;
        }

        /// <summary>
        /// Checks in priority order: a jam overrides everything; no loaded tray (0 or -1) or
        /// non-working sensors need nothing; otherwise a true entry on the loaded tray's shelf
        /// yields the remove activity for that shelf. For example, LoadedTray 1 with TrayOnShelf[1]
        /// true returns the remove activity for shelf 1.
        /// </summary>
        internal HotelTrayPendingUserActivities GetRequiredUnloadActivities()
        {
            if (this.TrayJammed)
            {
                return HotelTrayPendingUserActivities.JammedTray;
            }

            if (this.LoadedTray == 0 || (int)this.LoadedTray == -1)
            {
                return HotelTrayPendingUserActivities.None;
            }

            // The loaded tray value is used directly as the shelf index.
            var trayNumber = (int)this.LoadedTray;

            if (!this.IsTraySensorsWorking)
            {
                return HotelTrayPendingUserActivities.None;
            }

            if (this.TrayOnShelf[trayNumber])
            {
                return trayNumber.ShelfNumberToRemoveTrayActivity();
            }

            return HotelTrayPendingUserActivities.None;
        }

        /// <summary>
        /// The range check comes before the jam check, so an invalid position throws even while
        /// jammed; a shelf whose entry is false yields the load activity for that position.
        /// </summary>
        internal HotelTrayPendingUserActivities GetRequiredLoadActivities(int trayPosition)
        {
            if (trayPosition < this.TrayOnShelf.MinShelf || trayPosition > this.TrayOnShelf.MaxShelf)
            {
                throw new ArgumentOutOfRangeException("trayPosition", trayPosition, "Invalid tray position");
            }

            if (this.TrayJammed)
            {
                return HotelTrayPendingUserActivities.JammedTray;
            }

            if (!this.IsTraySensorsWorking)
            {
                return HotelTrayPendingUserActivities.None;
            }

            if (!this.TrayOnShelf[trayPosition])
            {
                return trayPosition.ShelfNumberToLoadTrayActivity();
            }

            return HotelTrayPendingUserActivities.None;
        }

        /// <summary>
        /// Returns None unless the swapper is jammed and the sensors work. With removable trays,
        /// JammedTray stays pending while any shelf reports true; otherwise it stays pending until
        /// the last requested tray reads true on its shelf.
        /// </summary>
        internal HotelTrayPendingUserActivities GetRequiredJammedActivities()
        {
            if (!this.TrayJammed)
            {
                return HotelTrayPendingUserActivities.None;
            }

            if (!this.IsTraySensorsWorking)
            {
                return HotelTrayPendingUserActivities.None;
            }

            if (this.HasRemovableTray)
            {
                if (this.TrayOnShelf.IsAny(true))
                {
                    return HotelTrayPendingUserActivities.JammedTray;
                }

                return HotelTrayPendingUserActivities.None;
            }

            if (this.IsLastLoadedTrayBackInHotel() == false)
            {
                return HotelTrayPendingUserActivities.JammedTray;
            }

            return HotelTrayPendingUserActivities.None;
        }

        /// <summary>
        /// When _lastLoadedTrayNumber is outside the shelf range, as it is (0) before any change,
        /// this falls back to reporting true only when no shelf reports false.
        /// </summary>
        private bool IsLastLoadedTrayBackInHotel()
        {
            int index = this._lastLoadedTrayNumber;
            if (index < this.TrayOnShelf.MinShelf || index > this.TrayOnShelf.MaxShelf)
            {
                return !this.TrayOnShelf.IsAny(false);
            }

            return this.TrayOnShelf[index];
        }

        /// <summary>
        /// Matches only exit codes from library 0 with the given command id; an exit code from any
        /// other library returns false even if its error code is listed.
        /// </summary>
        internal static bool IsExitCodeOnOfTheseErrorCodes(ExitCode exitCode, int commandId, IEnumerable<uint> errorCodes)
        {
            if (exitCode.CommandId != commandId || exitCode.LibraryId != 0)
            {
                return false;
            }

            return errorCodes.Contains(exitCode.ErrorCode);
        }

        /// <summary>
        /// Tests run top to bottom and the first match wins. Command 73 codes map to fixed load,
        /// remove or jam activities, and command 240 has a few exact pairs plus numbered ranges.
        /// Anything unmatched is thrown as an InstrumentExitCodeException.
        /// </summary>
        internal static HotelTrayPendingUserActivities ConvertExitCodeToUserActivity(ExitCode exitCode)
        {
            if (IsExitCodeOnOfTheseErrorCodes(exitCode, 73, new uint[] { 121, 901, 903 }))
            {
                return HotelTrayPendingUserActivities.LoadUpperTray;
            }

            if (IsExitCodeOnOfTheseErrorCodes(exitCode, 73, new uint[] { 123, 911, 913 }))
            {
                return HotelTrayPendingUserActivities.LoadLowerTray;
            }

            if (IsExitCodeOnOfTheseErrorCodes(exitCode, 73, new uint[] { 125, 921, 923 }))
            {
                return HotelTrayPendingUserActivities.RemoveUpperTray;
            }

            if (IsExitCodeOnOfTheseErrorCodes(exitCode, 73, new uint[] { 127, 931, 933 }))
            {
                return HotelTrayPendingUserActivities.RemoveLowerTray;
            }

            if (
                IsExitCodeOnOfTheseErrorCodes(
                    exitCode,
                    73,
                    new uint[] { 150, 151, 152, 153, 0x199, 0x389, 0x38B, 0x393, 0x395 }))
            {
                return HotelTrayPendingUserActivities.JammedTray;
            }

            if (exitCode.Equals(240, 0x199))
            {
                return HotelTrayPendingUserActivities.JammedTray;
            }

            if (exitCode.Equals(240, 21))
            {
                return HotelTrayPendingUserActivities.CloseDoor;
            }

            // Ranges map to a one-based shelf: error 103 gives 103 - 101 + 1 = 3, the load
            // activity for shelf 3; error 204 gives 4, the remove activity for shelf 4. Other
            // command-240 codes not matched above fall through to the throw.
            if (exitCode.CommandId == 240)
            {
                uint errorCode = exitCode.ErrorCode;
                if (errorCode >= 101 && errorCode <= 106)
                {
                    return ((int)errorCode - 101 + 1).ShelfNumberToLoadTrayActivity();
                }

                if (errorCode >= 201 && errorCode <= 206)
                {
                    return ((int)errorCode - 201 + 1).ShelfNumberToRemoveTrayActivity();
                }
            }

            throw InstrumentExitCodeException.Create(exitCode);
        }

        /// <summary>
        /// Returns None when LoadedTray is 0; otherwise runs the return sequence for the loaded
        /// tray and converts a failure into a user activity, which throws for unmapped codes.
        /// </summary>
        private HotelTrayPendingUserActivities RunReturnTrayIfNeededWithNoLogging()
        {
            if (this.LoadedTray == 0)
            {
                return HotelTrayPendingUserActivities.None;
            }

            ExitCode exitCode;
            int trayNumber = (int)this.LoadedTray;
            string command = string.Format(CultureInfo.InvariantCulture, "{0} {1}", CommandReturnTray, trayNumber);
            if (!this._runner.TryRunCommand(command, TimeoutForCommands, out exitCode))
            {
                return ConvertExitCodeToUserActivity(exitCode);
            }

            return HotelTrayPendingUserActivities.None;
        }

        private HotelTrayPendingUserActivities RunReturnTrayIfNeeded()
        {
            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug("->RunReturnTrayIfNeeded");
            }

            var pendingUserActivity = this.RunReturnTrayIfNeededWithNoLogging();

            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug(FormattableString.Invariant($"<-{nameof(RunReturnTrayIfNeeded)}, pendingUserActivity={pendingUserActivity}"));
            }

            return pendingUserActivity;
        }

        /// <summary>
        /// Sensor-based activities take precedence over CloseDoor, and the notification callback
        /// runs only once the return sequence is about to start.
        /// </summary>
        private bool TryUnloadTrayWithNoLogging(Action closeNotificationsAction, out HotelTrayPendingUserActivities pendingUserActivities)
        {
            lock (this)
            {
                this.CheckIfDisposed();

                // The lock is attempted before the checks, so the finally block can release it on
                // every exit path, including exceptions from the checks or the runner; it is
                // released only if it was actually taken.
                var isDoorLocked = this._doorLock.TryLockDoor();
                try
                {
                    pendingUserActivities = this.GetRequiredUnloadActivities();

                    if (pendingUserActivities != HotelTrayPendingUserActivities.None)
                    {
                        return false;
                    }

                    if (isDoorLocked == false)
                    {
                        pendingUserActivities = HotelTrayPendingUserActivities.CloseDoor;
                        return false;
                    }

                    if (closeNotificationsAction != null)
                    {
                        closeNotificationsAction();
                    }

                    pendingUserActivities = this.RunReturnTrayIfNeeded();
                    return pendingUserActivities == HotelTrayPendingUserActivities.None;
                }
                finally
                {
                    if (isDoorLocked)
                    {
                        this._doorLock.UnlockDoor();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when no user action was pending and the return sequence succeeded; on
        /// false, pendingUserActivities says what the user must do before retrying.
        /// </summary>
        public bool TryUnloadTray(Action closeNotificationsAction, out HotelTrayPendingUserActivities pendingUserActivities)
        {
            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug("->TryUnloadTray");
            }

            var isSuccess = this.TryUnloadTrayWithNoLogging(closeNotificationsAction, out pendingUserActivities);

            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug(FormattableString.Invariant($"<-{nameof(TryUnloadTray)}, return: {isSuccess}, pendingUserActivity={pendingUserActivities}"));
            }

            return isSuccess;
        }

        private bool TryChangeTrayWithNoLogging(int trayPositionId, Action closeNotificationsAction, out HotelTrayPendingUserActivities pendingUserActivities)
        {
            lock (this)
            {
                this.CheckIfDisposed();

                pendingUserActivities = HotelTrayPendingUserActivities.None;
                // Requesting the tray that is already loaded succeeds at once without touching the
                // door or the runner, and leaves _lastLoadedTrayNumber unchanged.
                if ((int)this.LoadedTray == trayPositionId)
                {
                    return true;
                }

                this._lastLoadedTrayNumber = trayPositionId;

                var isDoorLocked = this._doorLock.TryLockDoor();
                try
                {
                    if (this.HasRemovableTray)
                    {
                        // Unload and load needs are merged with bitwise OR so one result can
                        // report both; the load check throws ArgumentOutOfRangeException for an
                        // invalid position, and the finally block still releases the door.
                        pendingUserActivities = this.GetRequiredUnloadActivities();
                        pendingUserActivities |= this.GetRequiredLoadActivities(trayPositionId);
                    }
                    else
                    {
                        // Without removable trays, the rack sensor monitor supplies the
                        // unload-side activities from the target position and the stored reagent
                        // rack name.
                        pendingUserActivities = this._rackSensorMonitor.GetPendingChangeRackUserActivities(trayPositionId, this._requiredReagentRackName);
                        pendingUserActivities |= this.GetRequiredLoadActivities(trayPositionId);
                    }

                    if (pendingUserActivities != HotelTrayPendingUserActivities.None)
                    {
                        return false;
                    }

                    if (isDoorLocked == false)
                    {
                        pendingUserActivities = HotelTrayPendingUserActivities.CloseDoor;
                        return false;
                    }

                    if (closeNotificationsAction != null)
                    {
                        closeNotificationsAction();
                    }

                    ExitCode exitCode;
                    // The change sequence gets the target position as its argument; a failed run
                    // goes through ConvertExitCodeToUserActivity, which throws for codes it
                    // doesn't map.
                    string command = string.Format(CultureInfo.InvariantCulture, "{0} {1}", CommandChangeTray, trayPositionId);
                    if (!this._runner.TryRunCommand(command, TimeoutForCommands, out exitCode))
                    {
                        pendingUserActivities = ConvertExitCodeToUserActivity(exitCode);
                        return false;
                    }

                    return true;
                }
                finally
                {
                    if (isDoorLocked)
                    {
                        this._doorLock.UnlockDoor();
                    }
                }
            }
        }

        public bool TryChangeTray(int trayPositionId, Action closeNotificationsAction, out HotelTrayPendingUserActivities pendingUserActivities)
        {
            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug(FormattableString.Invariant($"->{nameof(TryChangeTray)}, trayPositionId={trayPositionId}"));
            }

            var isSuccess = this.TryChangeTrayWithNoLogging(trayPositionId, closeNotificationsAction, out pendingUserActivities);

            if (this._logger.IsDebugEnabled)
            {
                this._logger.Debug(FormattableString.Invariant($"<-{nameof(TryChangeTray)}, return: {isSuccess}, pendingUserActivities={pendingUserActivities}"));
            }

            return isSuccess;
        }

        public bool TryRecoverJammedTray(Action closeNotificationsAction, INotificationsIO notificationsIo, out HotelTrayPendingUserActivities pendingUserActivities)
        {
            lock (this)
            {
                this.CheckIfDisposed();

                // When notificationsIo returns a jam confirmation wait handle, its response is
                // read first: OpenHotelDoor asks for the door to be opened, Abort throws an
                // aborted exit-code exception, and any response other than ConfirmJammedTray keeps
                // JammedTray pending.
                if (notificationsIo.GetJammedTrayConfirmationWaitHandle() != null)
                {
                    var followUp = notificationsIo.GetJammedTrayConfirmation();
                    if (followUp == NotificationResponseCode.OpenHotelDoor)
                    {
                        pendingUserActivities = HotelTrayPendingUserActivities.OpenDoor;
                        return false;
                    }

                    if (followUp == NotificationResponseCode.Abort)
                    {
                        throw new InstrumentExitCodeException(RunTimeError.CreateAbortedExitCode());
                    }

                    if (followUp != NotificationResponseCode.ConfirmJammedTray)
                    {
                        pendingUserActivities = HotelTrayPendingUserActivities.JammedTray;
                        return false;
                    }
                }

                pendingUserActivities = this.GetRequiredJammedActivities();
                if (pendingUserActivities != HotelTrayPendingUserActivities.None)
                {
                    return false;
                }

                // Unlike unload and change, the notification callback runs before the door lock is
                // attempted, so it has already run even when the door then fails to lock.
                if (closeNotificationsAction != null)
                {
                    closeNotificationsAction();
                }

                var isDoorLocked = this._doorLock.TryLockDoor();
                try
                {
                    if (isDoorLocked == false)
                    {
                        // When the door lock fails, notificationsIo is prepared for a new run with
                        // the shelf count before CloseDoor is reported.
                        notificationsIo.PrepareForNewRun(this.TrayOnShelf.ShelfCount);
                        pendingUserActivities = HotelTrayPendingUserActivities.CloseDoor;
                        return false;
                    }

                    // TrayJammed is cleared only after RunCommand returns, so if the call throws,
                    // the swapper stays jammed and later load and unload checks keep reporting
                    // JammedTray.
                    this._runner.RunCommand(CommandJammedTray, TimeoutForCommands);
                    this.TrayJammed = false;
                    return true;
                }
                finally
                {
                    if (isDoorLocked)
                    {
                        this._doorLock.UnlockDoor();
                    }
                }
            }
        }

        /// <summary>
        /// Called first inside each lock, so no operation starts once Dispose has run.
        /// </summary>
        protected void CheckIfDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(nameof(TraySwapper));
            }
        }

        /// <summary>
        /// Releases resources only on the disposing path; a repeat call or a call with disposing
        /// false does nothing. The door locks and runner are disposed and their fields nulled, and
        /// CheckIfDisposed then stops any later operation.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (this.IsDisposed || disposing == false)
                {
                    return;
                }

                this.IsDisposed = true;

                this._doorLock.Dispose();
                this._doorLock = null;

                this._enabledDoorLock.Dispose();
                this._enabledDoorLock = null;

                this._runner.Dispose();
                this._runner = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
