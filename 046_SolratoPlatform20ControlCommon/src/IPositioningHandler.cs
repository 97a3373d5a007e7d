/*
 * Drives positioning runs and their locking rules. It raises events when positioning updates, runs
 * positioning either as a whole or for a tray index, and can be disabled and re-enabled. It asks
 * the user before unlocking a group or switching to auto-populate, and it builds a cycle position
 * list with or without positions.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Common
{
    public interface IPositioningHandler
    {
        event EventHandler<EventArgs> PositioningUpdated;
        event EventHandler<EventArgs> PositioningUpdatedFirst;
        bool AskToUnlockGroup();
        bool AskUserTooFewPositionsAvailableChangeToAutoPopulate();
        void DisablePositioning();
        void EnablePositioning();
        bool GroupHasLockedPositions(PositioningGroup group);
        bool RunPositioning();
        bool RunPositioning(int trayIndex);
        bool RunPositioning(bool showErrorDialog, bool forceRebuildOfTotalCycleCollection);
        void ShowUnableToLockWithFailedPositioningDialogue();
        void UnlockAllInGroup(PositioningGroup group);
        IEnumerable<PositioningCycle> BuildCyclePositionList(bool includePositions);
        bool LastPositioningSuccessful { get; }
        int TrayIndex { get; set; }
        bool PlateNameError { get; set; }
    }
}
