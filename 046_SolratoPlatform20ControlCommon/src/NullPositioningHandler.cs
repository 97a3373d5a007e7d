/*
 * Stands in for a positioning handler where nothing gets positioned. Queries report success or
 * nothing to do, lists are empty, and the enable, disable and unlock calls have no effect.
 * TrayIndex and PlateNameError are plain stored properties.
 */
using Solrato.Platform20.Common.Positioning;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Common
{
    /// <summary>
    /// A positioning handler that does nothing. It is used for use for situations in which no positioning is required.
    /// </summary>
    public sealed class NullPositioningHandler : IPositioningHandler
    {
        public event EventHandler<EventArgs> PositioningUpdated;

        public event EventHandler<EventArgs> PositioningUpdatedFirst;

        /// <summary>
        /// Always reports success, since no positioning runs here to fail.
        /// </summary>
        public bool LastPositioningSuccessful => true;

        public int TrayIndex { get; set; }

        public bool PlateNameError { get; set; }

        public bool AskToUnlockGroup()
        {
            // Both questions to the user answer no, and nothing is shown.
            return false;
        }

        public bool AskUserTooFewPositionsAvailableChangeToAutoPopulate()
        {
            return false;
        }

        public IEnumerable<PositioningCycle> BuildCyclePositionList(bool includePositions)
        {
            // Empty for either value of includePositions.
            return Enumerable.Empty<PositioningCycle>();
        }

        public void DisablePositioning()
        {
            // nothing
        }

        public void EnablePositioning()
        {
            // nothing
        }

        public bool GroupHasLockedPositions(PositioningGroup group)
        {
            return false;
        }

        public bool RunPositioning()
        {
            // This overload and the tray-index overload return true without raising any event. The
            // tray index passed in is ignored and does not change TrayIndex.
            return true;
        }

        public bool RunPositioning(int trayIndex)
        {
            return true;
        }

        public bool RunPositioning(bool showErrorDialog, bool forceRebuildOfTotalCycleCollection)
        {
            // Only this overload raises the events, PositioningUpdatedFirst before
            // PositioningUpdated, and it ignores both of its flags.
            PositioningUpdatedFirst?.Invoke(this, EventArgs.Empty);
            PositioningUpdated?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void ShowUnableToLockWithFailedPositioningDialogue()
        {
            // nothing
        }

        public void UnlockAllInGroup(PositioningGroup group)
        {
            // nothing
        }
    }
}
