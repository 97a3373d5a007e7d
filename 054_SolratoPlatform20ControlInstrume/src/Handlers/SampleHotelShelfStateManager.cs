using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{	
    /// <summary>
    /// Tracks per-shelf status during a run; shelf numbers are 1-based and map to index shelfNumber
    /// - 1 in Shelves.
    /// </summary>
    internal class SampleHotelShelfStateManager
    {
        public IReadOnlyList<HotelShelfRunState> Shelves { get; private set; }

        private int _currentTrayFromShelf;
        private int _lastLoadedTrayFromShelf;
        /// <summary>
        /// Holds the remaining tray-use order; ChangeTray removes one entry per load, so a shelf
        /// still listed here will be loaded again.
        /// </summary>
        private List<int> _usedShelves = new List<int>();
        private readonly ShelfStateChangedCallback _stateChangedCallback;

        public SampleHotelShelfStateManager(ShelfStateChangedCallback stateChangedCallback)
        {
            _stateChangedCallback = stateChangedCallback;
        }

        private void OnStateChanged()
        {
            _stateChangedCallback?.Invoke(Shelves);
        }

        /// <summary>
        /// Must be called before any other method, since the others dereference Shelves. Count 3
        /// gives shelves numbered 1, 2, 3.
        /// </summary>
        public void InitializeHotelSize(int shelfCount)
        {
            // create new shelf list
            List<HotelShelfRunState> newShelves = new List<HotelShelfRunState>(shelfCount);
            for (var i = 1; i <= shelfCount; ++i)
            {
                newShelves.Add(new HotelShelfRunState(i));
            }

            Shelves = newShelves;
        }

        public void PrepareForNewRun(IEnumerable<int> usedTrayPositionList)
        {
            // Keeps duplicates and order so that repeated use of a shelf can be detected later;
            // only the status setup uses the distinct set.
            _usedShelves = usedTrayPositionList.ToList();
            var shelvesOfInterest = _usedShelves.Distinct().ToArray();

            foreach (var shelf in Shelves)
            {
                // Set all used shelves to `WaitingForTray`
                shelf.Status = shelvesOfInterest.Contains(shelf.ShelfNumber)
                    ? HotelShelfStatus.Pending
                    : HotelShelfStatus.NotUsed;
            }

            // -1 means no tray is current; the checks elsewhere test for values above zero.
            _currentTrayFromShelf = -1;
            _lastLoadedTrayFromShelf = -1;
            OnStateChanged();
        }

        public void FinishRun()
        {
            // The run has been finished.
            // Mark shelves that have not yet been marked as completed.

            foreach (var shelf in Shelves)
            {
                // Every shelf taking part in the run ends as loaded, whatever intermediate state
                // it had.
                if (shelf.Status != HotelShelfStatus.NotUsed)
                {
                    shelf.Status = HotelShelfStatus.Loaded;
                }
            }

            OnStateChanged();
            // The callback runs before the current tray is cleared, so it sees the final shelf
            // states.
            _currentTrayFromShelf = -1;
        }

        /// <summary>
        /// Closes out the previous tray, then records the new one and consumes the head of the use
        /// list. With list [2,3,2], leaving shelf 2 after the first load still finds 2 in the list,
        /// so it goes back to waiting.
        /// </summary>
        public void ChangeTray(int trayPosition)
        {
            // Counted before the removal below so an empty list can skip the RemoveAt, which would
            // throw on an empty list.
            var useageCount = _usedShelves?.Count ?? 0;

            var currentTray = _currentTrayFromShelf;
            if (currentTray > 0)
            {
                if (!_usedShelves.Contains(currentTray))
                {
                    // this tray is not used again; report completion
                    SetShelfStatus(currentTray, HotelShelfStatus.Loaded);
                }
                else
                {
                    SetShelfStatus(currentTray, HotelShelfStatus.Pending);
                }
            }

            // remember the next tray
            _currentTrayFromShelf = trayPosition;

            OnStateChanged();

            if (useageCount == 0)
            {
                // This tray has no use-list: skip unlogged tray-load
                return;
            }

            // Assumes loads arrive in the same order as the use list; only the head entry is
            // removed.
            _usedShelves.RemoveAt(0);
        }

        private void SetShelfStatus(int shelfNumber, HotelShelfStatus status)
        {
            // Throws if shelfNumber is zero or larger than the hotel size.
            Shelves[shelfNumber - 1].Status = status;
        }

        /// <summary>
        /// Returns a copy so the overlays below never change the stored shelf states; later steps
        /// take precedence, so pending user actions override in-use and loaded.
        /// </summary>
        public IReadOnlyList<HotelShelfRunState> GenerateStatesMergedWithLoadAndAlertStates(LoadedAutosamplerTray loadedTray,
            HotelTrayPendingUserActivities pendingUserActivities)
        {
            // Copy actual state
            var states = new List<HotelShelfRunState>(Shelves.Select(s => new HotelShelfRunState(s.ShelfNumber, s.Status)));

            // Update states to show current load shelf
            if ((int)loadedTray > 0 && (int)loadedTray <= states.Count)
            {
                // Remembered so that a later stale or zero load value can still be resolved to a
                // shelf.
                _lastLoadedTrayFromShelf = (int)loadedTray;
                var loadedShelf = states[_lastLoadedTrayFromShelf - 1];
                loadedShelf.Status = HotelShelfStatus.Loaded;
            }
            else if (_lastLoadedTrayFromShelf > 0 && !_usedShelves.Contains(_lastLoadedTrayFromShelf))
            {
                // this can be the case when loaded tray is stale because run entered a user refill interaction sequence in which the tray is already removed
                var shelf = states[_lastLoadedTrayFromShelf - 1];
                shelf.Status = HotelShelfStatus.Loaded;
            }

            // Add queued ejections
            foreach (var pendingRemove in pendingUserActivities.CurrentRemoveTrayActivities())
            {
                // shelves with pending user activities are shown as waiting for the user
                var shelf = states[pendingRemove.ToShelfNumber() - 1];
                // Shelf numbers from pending activities are not range-checked; an out-of-range
                // value throws.
                shelf.Status = HotelShelfStatus.Alerted;
            }

            // Add queued loads
            foreach (var pendingLoad in pendingUserActivities.CurrentLoadTrayActivities())
            {
                // shelves with pending user activities are shown as waiting for the user
                var shelf = states[pendingLoad.ToShelfNumber() - 1];
                shelf.Status = HotelShelfStatus.Alerted;
            }

            return states;
        }
    }
}
