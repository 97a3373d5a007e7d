/*
 * Works out which tray reminders should be visible during a run, from the door state, the tray
 * loaded in the autosampler, shelf occupancy, sensor settings and the run's list of used trays.
 * Each input setter calls UpdateState, which rebuilds the full reminder set, compares it with the
 * previous set, and reports it through the callback: first the flags to hide, then the flags to
 * show. BeginNewRun must come first, because it stores the callback and enables updates. EndRun
 * hides everything and turns updates off. BeginSwappingTray and EndSwappingTray take the first
 * used tray off the list and mute selected load reminders while a swap is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    // Note that this class is not thread safe. The owner of this class must ensure read and write operations
    // are all from the same thread. 
    public class TrayReminderManager
    {
        private readonly IRackSensorStateMonitor _rackSensorState;
        private bool _isDoorOpen;
        private LoadedAutosamplerTray _loadedTray;
        /// <summary>
        /// This is a private copy made by ToList in BeginNewRun, so removing entries during a swap
        /// does not change the caller's sequence. It is null before the first run and after EndRun.
        /// </summary>
        private List<ILoadTray> _usedTraysList;
        /// <summary>
        /// Holds at most one tray per shelf position and is used only for the rack reminders. It is
        /// set in BeginNewRun before the callback, so UpdateState never reaches it while it is
        /// null.
        /// </summary>
        private List<ILoadTray> _distinctPendingTrays;
        /// <summary>
        /// The mute that stays in force after EndSwappingTray. BeginSwappingTray saves it here and
        /// EndSwappingTray copies it into DisabledLoadReminder.
        /// </summary>
        private HotelTrayPendingUserActivities _disabledLoadReminderAfterSwap;
        private UpdateTrayReminderNotifications _updateTrayReminderNotificationsCallback;

        /// <summary>
        /// This returns null rather than an empty sequence when no run is active.
        /// </summary>
        public IEnumerable<Int32> UsedTraysPositions => _usedTraysList?.Select(t => t.ShelfPosistion);

        public bool IsRemindersEnabled { get; private set; } = true;

        public bool IsSwappingTrays { get; private set; } = false;

        public HotelTrayPendingUserActivities DisabledLoadReminder { get; private set; } = HotelTrayPendingUserActivities.None;

        public bool IsTraySensorsWorking { get; set; } = true;

        public bool HasRemovableTrays { get; set; } = true;

        public HotelTrayPendingUserActivities CurrentReminders { get; private set; } = HotelTrayPendingUserActivities.None;

        public LoadedAutosamplerTray LoadedTray
        {
            get => _loadedTray;
            set
            {
                // Undefined is ignored and keeps the previous value, and no update is triggered.
                if (value == LoadedAutosamplerTray.Undefined)
                {
                    return;
                }

                _loadedTray = value;
                UpdateState();
            }
        }

        public bool IsDoorOpen
        {
            get => _isDoorOpen;
            set
            {
                _isDoorOpen = value;
                UpdateState();
            }
        }

        /// <summary>
        /// The indexer is 1-based. This starts with two shelves, both marked occupied, until
        /// UpdateTrayOnShelvesSettings copies real settings in.
        /// </summary>
        private HotelShelves TrayOnShelf = new HotelShelves(shelfCount: 2) { [1] = true, [2] = true };

        public TrayReminderManager(IRackSensorStateMonitor rackSensorState)
        {
            _rackSensorState = rackSensorState;
        }

        public void BeginNewRun(IEnumerable<ILoadTray> usedTraysList, UpdateTrayReminderNotifications updateNotificationsCallback)
        {
            // Setting up the distinct list before storing the callback matters because UpdateState
            // can only proceed once the callback exists.
            _usedTraysList = usedTraysList.ToList();
            _distinctPendingTrays = GenerateDistinctPendingTrays(_usedTraysList, TrayOnShelf.ShelfCount);
            IsSwappingTrays = false;
            IsRemindersEnabled = true;
            DisabledLoadReminder = HotelTrayPendingUserActivities.None;
            _updateTrayReminderNotificationsCallback = updateNotificationsCallback;
            UpdateState();
        }

        public void EndRun()
        {
            CloseAllReminders();
            _usedTraysList = null;
            _updateTrayReminderNotificationsCallback = null;
        }

        public void BeginSwappingTray()
        {
            IsSwappingTrays = true;
            _disabledLoadReminderAfterSwap = HotelTrayPendingUserActivities.None;

            // Even with no used trays, IsSwappingTrays stays true, so remove reminders, rack
            // reminders and the close-door reminder are all suppressed until EndSwappingTray.
            if (_usedTraysList is null || _usedTraysList.Count == 0)
            {
                DisabledLoadReminder = HotelTrayPendingUserActivities.None;
            }
            else
            {
                // Example: used shelves [1,2,1] with tray 2 loaded. The first entry (shelf 1) is
                // popped, the list becomes [2,1], the distinct list without shelf 1 is [2], and
                // the mute is load 1 | load 2. After EndSwappingTray only load 1 stays muted.
                var usedTray = _usedTraysList[0];
                _usedTraysList.RemoveAt(0);
                _distinctPendingTrays = GenerateDistinctPendingTrays(_usedTraysList, TrayOnShelf.ShelfCount, usedTray.ShelfPosistion);
                _disabledLoadReminderAfterSwap = HotelTrayPositionToHotelTrayPendingReminder(usedTray.ShelfPosistion);
                DisabledLoadReminder = _disabledLoadReminderAfterSwap;

                if (_loadedTray != LoadedAutosamplerTray.Undefined &&
                    _loadedTray != LoadedAutosamplerTray.None)
                {
                    // The loaded tray's load reminder is muted only during the swap. It is not
                    // copied into _disabledLoadReminderAfterSwap.
                    DisabledLoadReminder |= HotelTrayPositionToHotelTrayPendingReminder((int)_loadedTray);
                }
            }

            UpdateState();
        }

        public void EndSwappingTray()
        {
            DisabledLoadReminder = _disabledLoadReminderAfterSwap;
            IsSwappingTrays = false;
            UpdateState();
        }

        public void CloseAllReminders()
        {
            // The callback may already be null. CurrentReminders is hidden before it is cleared,
            // so a second call reports None.
            _updateTrayReminderNotificationsCallback?.Invoke(show: false, CurrentReminders, TrayOnShelf.ShelfCount);
            CurrentReminders = HotelTrayPendingUserActivities.None;
            // Updates stay off until the next BeginNewRun, even when inputs keep changing.
            IsRemindersEnabled = false;
        }

        public void UpdateTrayOnShelvesSettings(HotelShelves trayOnShelves)
        {
            TrayOnShelf.CopyStateFrom(trayOnShelves);
            UpdateState();
        }

        internal static HotelTrayPendingUserActivities HotelTrayPositionToHotelTrayPendingReminder(int shelfNumber)
        {
            // Positions outside 1 to 6, for example 0 or 7, give None instead of a flag.
            if (shelfNumber < 1 || shelfNumber > 6)
            {
                return HotelTrayPendingUserActivities.None;
            }
            return shelfNumber.ShelfNumberToLoadTrayActivity();
        }

        /// <summary>
        /// The result is the OR of the load reminders for every shelf still used by the run, minus
        /// any muted load reminder.
        /// </summary>
        internal HotelTrayPendingUserActivities GetPendingTraysInRun()
        {
            if (_usedTraysList is null || _usedTraysList.Count == 0)
            {
                return HotelTrayPendingUserActivities.None;
            }

            var trayActivities = HotelTrayPendingUserActivities.None;
            foreach (var usedTray in _usedTraysList)
            {
                trayActivities |= HotelTrayPositionToHotelTrayPendingReminder(usedTray.ShelfPosistion);
            }

            // remove the reminder of sticky tray
            trayActivities = trayActivities & (~DisabledLoadReminder);
            return trayActivities;
        }

        internal HotelTrayPendingUserActivities GetCurrentLoadReminders()
        {
            var reminders = HotelTrayPendingUserActivities.None;

            var loadedTrayNumber = (int)LoadedTray;
            for (var shelf = TrayOnShelf.MinShelf; shelf <= TrayOnShelf.MaxShelf; shelf++)
            {
                // A shelf gets a load reminder when it is marked empty, unless its tray is the one
                // loaded in the autosampler. UpdateState then ANDs this with GetPendingTraysInRun.
                // For example, with shelf 1 empty, shelf 2 occupied, no loaded tray and a run
                // using shelves 1 and 2, only load 1 remains.
                if (!TrayOnShelf[shelf] && loadedTrayNumber != shelf)
                {
                    reminders |= shelf.ShelfNumberToLoadTrayActivity();
                }
            }

            // remove the reminder of sticky tray
            if (DisabledLoadReminder != HotelTrayPendingUserActivities.None)
            {
                reminders = reminders & (~DisabledLoadReminder);
            }

            return reminders;
        }

        internal HotelTrayPendingUserActivities GetCurrentRemoveTrayReminders()
        {
            // Generate no remove reminders when swapping trays
            // Generate no remove reminders if no tray is currently loaded
            if (IsSwappingTrays || LoadedTray == LoadedAutosamplerTray.None || LoadedTray == LoadedAutosamplerTray.Undefined)
            {
                return HotelTrayPendingUserActivities.None;
            }

            var loadedTrayShelf = (int)LoadedTray;
            // A remove reminder is returned only while the loaded tray's own shelf is marked
            // occupied.
            if (TrayOnShelf[loadedTrayShelf])
            {
                return loadedTrayShelf.ShelfNumberToRemoveTrayActivity();
            }
            return HotelTrayPendingUserActivities.None;
        }

        internal HotelTrayPendingUserActivities GetCurrentLoadRackReminders()
        {
            // Generate no load rack reminders when swapping trays
            // Generate no load rack reminders when run requires remove reminders (Untilise tray)
            if (IsSwappingTrays || HasRemovableTrays || _rackSensorState is null)
            {
                // The monitor check prevents a null call below when no rack sensor monitor was
                // supplied.
                return HotelTrayPendingUserActivities.None;
            }

            var trayActivities = HotelTrayPendingUserActivities.None;
            foreach (var usedTray in _distinctPendingTrays)
            {
                // Each distinct shelf position is asked once, so duplicate trays on one shelf do
                // not repeat the query.
                trayActivities |= _rackSensorState.GetPendingChangeRackUserActivities(usedTray.ShelfPosistion, usedTray.Rack2Name);
            }

            return trayActivities;
        }

        /// <summary>
        /// This has the same logic as TrayNotificationManager: the result is previous &amp;
        /// ~current, the reminders that are no longer wanted.
        /// </summary>
        internal static HotelTrayPendingUserActivities FindRemovedHotelTrayPendingReminders(HotelTrayPendingUserActivities previous, HotelTrayPendingUserActivities current)
        {
            // Calculate the removed reminders
            return ((previous & current) ^ previous) & previous;
        }

        /// <summary>
        /// The result is current &amp; ~previous, the reminders that were not shown before.
        /// </summary>
        internal static HotelTrayPendingUserActivities FindNewHotelTrayPendingReminders(HotelTrayPendingUserActivities previous, HotelTrayPendingUserActivities current)
        {
            // Calculate the new reminders
            return ((previous & current) ^ current) & current;
        }

        private void UpdateState()
        {
            // Do not update reminders when run has ended
            if (!IsRemindersEnabled)
            {
                // This guard also blocks updates after CloseAllReminders, including input changes
                // made between EndRun and BeginNewRun.
                return;
            }

            // No reminders can be updated if the reminders are not set up
            if (_updateTrayReminderNotificationsCallback is null)
            {
                return;
            }

            var previousReminders = CurrentReminders;
            // When sensors are not working, everything except the close-door reminder stays
            // cleared.
            CurrentReminders = HotelTrayPendingUserActivities.None;

            if (IsTraySensorsWorking)
            {
                CurrentReminders = GetCurrentLoadReminders() & GetPendingTraysInRun();

                // Remove reminders and rack reminders exclude each other, and HasRemovableTrays
                // decides which one is added.
                if (HasRemovableTrays)
                {
                    // If Unload tray is configured, then do not load the trays on the hotel
                    CurrentReminders |= GetCurrentRemoveTrayReminders();
                }
                else
                {
                    CurrentReminders |= GetCurrentLoadRackReminders();
                }
            }

            if (IsDoorOpen)
            {
                var hasPendingTrays = _usedTraysList != null && _usedTraysList.Count > 0;

                if (DisabledLoadReminder != HotelTrayPendingUserActivities.None)
                {
                    // A muted load reminder counts as a pending tray, so the door reminder still
                    // appears after the last used tray has been popped during a swap.
                    hasPendingTrays = true;
                }

                if (hasPendingTrays && !IsSwappingTrays)
                {
                    CurrentReminders |= HotelTrayPendingUserActivities.CloseDoor;
                }
            }

            var removedReminders = FindRemovedHotelTrayPendingReminders(previousReminders, CurrentReminders);
            var newReminders = FindNewHotelTrayPendingReminders(previousReminders, CurrentReminders);

            // Both calls happen on every update, even when one set is None. Hiding comes before
            // showing, so a flag is never shown and then hidden in the same update.
            _updateTrayReminderNotificationsCallback(show: false, removedReminders, TrayOnShelf.ShelfCount);
            _updateTrayReminderNotificationsCallback(show: true, newReminders, TrayOnShelf.ShelfCount);
        }

        // Used for testing only: replaces key inputs with the state from the string
        internal void UpdateStateForTesting(bool isDoorOpen, string trayOnShelfString, LoadedAutosamplerTray loadedTray)
        {
            // The fields are written directly, bypassing the setters, so UpdateState runs only
            // once, at the end.
            _isDoorOpen = isDoorOpen;
            // Any string longer than 2 selects 6 shelves. For example, "101" gives shelf 1
            // occupied, shelf 2 empty and shelf 3 occupied, and leaves shelves 4 to 6 unwritten.
            TrayOnShelf.ShelfCount = trayOnShelfString.Length > 2 ? 6 : 2;

            var shelf = 1;
            foreach (var c in trayOnShelfString)
            {
                TrayOnShelf[shelf] = c == '1';
                if (++shelf > TrayOnShelf.MaxShelf)
                {
                    break;
                }
            }

            // Undefined keeps the current loaded tray, just as the LoadedTray setter does.
            if (loadedTray != LoadedAutosamplerTray.Undefined)
            {
                _loadedTray = loadedTray;
            }

            UpdateState();
        }

        /// <summary>
        /// Keeps the first tray seen for each shelf position, skips the shelf given by
        /// loadedTrayFromShelf, and stops after maxShelfCount entries. For example, positions
        /// [1,2,1,3] with a limit of 2 give [1,2]. With loadedTrayFromShelf 1 they give [2,3].
        /// </summary>
        public static List<ILoadTray> GenerateDistinctPendingTrays(IList<ILoadTray> usedTrays, int maxShelfCount, int loadedTrayFromShelf = -1)
        {
            var distinctPendingTrays = new List<ILoadTray>();

            var remainingShelfCount = maxShelfCount;

            foreach (var tray in usedTrays)
            {
                if (!distinctPendingTrays.Any(t => t.ShelfPosistion == tray.ShelfPosistion) &&
                    tray.ShelfPosistion != loadedTrayFromShelf)
                {
                    distinctPendingTrays.Add(tray);
                    remainingShelfCount--;

                    // With maxShelfCount 0 or lower, the first eligible tray is still added before
                    // this check returns.
                    if (remainingShelfCount <= 0)
                    {
                        return distinctPendingTrays;
                    }
                }
            }

            return distinctPendingTrays;
        }
    }
}
