/*
 * Runs solution positioning for a method and writes the results back into its command position
 * rows. BuildCyclePositionList turns each assay step's cycle instances into positioning rows, the
 * positioner places them in the hotel, and WritePositionsToModel copies the chosen positions onto
 * the matching channels. Rows and command rows are linked by an integer id taken from a running
 * counter; the id is set on both sides while building and reset to 0 on the command side after
 * write-back. RunPositioning chooses full or partial mode from the settings and may ask the user
 * to change settings and retry. It then raises both update events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    public class PositioningHandler : IPositioningHandler
    {
        /// <summary>
        /// The method model that is both read for positioning input and changed by the write-back,
        /// the dialog answers and the unlock operation.
        /// </summary>
        private readonly Method _method;
        private readonly IDialogService _dialogService;
        private readonly IPositioner _positioner;
        private readonly IInjectVolumeCalculator _volumeCalculator;
        private readonly MultiNeedle _needle;
        /// <summary>
        /// Collects every positioning row as a candidate while cycles are built; it is reset at the
        /// start of each assay step.
        /// </summary>
        private ISeriesFinder _seriesFinder;

        public event EventHandler<EventArgs> PositioningUpdated;
        public event EventHandler<EventArgs> PositioningUpdatedFirst;

        public bool LastPositioningSuccessful { get; private set; }

        /// <summary>
        /// Only assigned here, by the tray overload of RunPositioning just before it runs.
        /// </summary>
        public int TrayIndex { get; set; } = 0;

        /// <summary>
        /// While false, RunPositioning returns false at once, without building rows, changing
        /// LastPositioningSuccessful or raising events.
        /// </summary>
        private bool _enabled = true;
        /// <summary>
        /// Next link id to hand out. It starts at 1 and keeps growing across runs. Write-back only
        /// matches command rows with ids above 0, so 0 means "not linked".
        /// </summary>
        private int _posId = 1;

        /// <summary>
        /// LastPositioningSuccessful starts true, so nothing is reported as failed before the first
        /// run.
        /// </summary>
        public PositioningHandler(
            Method method, 
            IDialogService dialogService, 
            IPositioner positioner, 
            MultiNeedle needles,
            IInjectVolumeCalculator volumeCalculator,
            ISeriesFinder seriesFinder)
        {
            _method = method;
            _dialogService = dialogService;
            _positioner = positioner;
            _volumeCalculator = volumeCalculator;
            _needle = needles;
            LastPositioningSuccessful = true;
            _seriesFinder = seriesFinder;
        }

        /// <summary>
        /// Shows error dialogs and lets each step reuse its existing cycle list unless it decides
        /// to rebuild.
        /// </summary>
        public bool RunPositioning()
        {
            return RunPositioning(true, false);
        }

        public bool RunPositioning(int trayIndex)
        {
            TrayIndex = trayIndex;
            return RunPositioning(true, false);
        }

        /// <summary>
        /// A true result tells the caller to retry. Setting DefinedNumberOfTrays to 0 is how
        /// autopopulate is chosen, and the next run reads that setting.
        /// </summary>
        public bool AskUserTooFewPositionsAvailableChangeToAutoPopulate()
        {
            if (_dialogService.ShowMessageBox("Too few positions available. Do you want to change number of trays to autopopulate?",
                    new[]
                    {
                        new DialogCommandButtonViewModel("Autopopulate", DialogResponse.Ok, false, true),
                        new DialogCommandButtonViewModel("No", DialogResponse.No, true, false)
                    },
                    DialogImage.None) == DialogResponse.Ok)
            {
                _method.PositioningSettings.DefinedNumberOfTrays = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switching to AutoPosition makes the retry in RunPositioning take the full auto path, so
        /// already placed unlocked rows may move.
        /// </summary>
        public bool AskUserNoViablePositionsAvailablePerformAutoPositioning()
        {
            if (_dialogService.ShowMessageBox(
                    "Failed to position all solutions." + Environment.NewLine +
                    "Do you want to enable automatic repositioning — allowing your already positioned non-locked and non-imported solutions to be moved — and perform full repositioning?",
                    new[]
                    {
                        new DialogCommandButtonViewModel("Allow repositioning", DialogResponse.Ok, false, true),
                        new DialogCommandButtonViewModel("No", DialogResponse.No, true, false)
                    },
                    DialogImage.None) == DialogResponse.Ok)
            {
                _method.PositioningSettings.PositioningMode = PositioningMode.AutoPosition;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first error decides which prompts appear, and each accepted prompt triggers a
        /// full new positioning run. Both prompts can appear in one call. For example, with 3
        /// defined trays and an OutOfPositions error, the user may accept autopopulate; if the
        /// retry still fails in partial mode, the repositioning prompt follows. If showErrorDialog
        /// is false, any error leads straight to a failed result.
        /// </summary>
        public bool RunPositioning(bool showErrorDialog, bool forceRebuildOfTotalCycleCollection)
        {
            if (!_enabled) return false;

            List<ErrorInfo> errorInfos = RunMethodPositioning(forceRebuildOfTotalCycleCollection);
            if (errorInfos.Count > 0)
            {
                if (showErrorDialog)
                {
                    ErrorInfo errorInfo = errorInfos[0];
                    // The prompt only appears when between 1 and 5 trays are defined. With 0
                    // trays, autopopulate is already on.
                    if (errorInfo.ErrorType == ErrorType.OutOfPositions && _method.PositioningSettings.DefinedNumberOfTrays < 6 && _method.PositioningSettings.DefinedNumberOfTrays > 0)
                    {
                        // TooFewPositionsError and  hotel does not have all trays configured
                        if (AskUserTooFewPositionsAvailableChangeToAutoPopulate())
                        {
                            errorInfos = RunMethodPositioning(forceRebuildOfTotalCycleCollection);
                        }
                    }

                    // Asked only while still in partial mode. After switching to AutoPosition,
                    // this prompt does not appear again.
                    if (errorInfos.Count > 0 && _method.PositioningSettings.PositioningMode == PositioningMode.OnlyAutoPositionNewOrChangedRows)
                    {
                        // Failed to position all solutions, but not yet allowed to reposition
                        if (AskUserNoViablePositionsAvailablePerformAutoPositioning())
                        {
                            errorInfos = RunMethodPositioning(forceRebuildOfTotalCycleCollection);
                        }
                    }

                    if (errorInfos.Count > 0)
                    {
                        errorInfo = errorInfos[0];
                        // Adds a generic heading unless the error message already carries its own.
                        var message = errorInfo.IsHeaderIncludedInErrorMessage ? errorInfo.ErrorMessage : "Positioning failed" + Environment.NewLine + Environment.NewLine + errorInfo.ErrorMessage;
                        _dialogService.ShowMessageBoxError(message);
                        // Write error info to UI
                        RaisePositioningUpdated();
                    }
                    else
                    {
                        // A retry after a prompt cleared every error, so the call succeeds even
                        // though the first attempt failed.
                        LastPositioningSuccessful = true;
                        RaisePositioningUpdated();
                        return true;
                    }
                }
                // Reached when dialogs are suppressed, or when the errors remain after every
                // prompt was declined or every retry failed.
                LastPositioningSuccessful = false;
                RaisePositioningUpdated();
                return false;
            }
            LastPositioningSuccessful = true;
            RaisePositioningUpdated();
            return true;
        }

        /// <summary>
        /// Each step rebuilds its total cycle list before rows are built, because both modes read
        /// TotalCycleRunCollection. A positioning mode other than the two handled ones throws.
        /// </summary>
        internal List<ErrorInfo> RunMethodPositioning(bool forceRebuildOfTotalCycleCollection)
        {
            foreach (AssayStep step in _method.AssaySteps)
                step.BuildTotalCycleList(forceRebuildOfTotalCycleCollection);
            switch (_method.PositioningSettings.PositioningMode)
            {
                case PositioningMode.AutoPosition:
                    return RunFullAutoPositioning();
                case PositioningMode.OnlyAutoPositionNewOrChangedRows:
                    return RunPartialPositioning();
                default:
                    throw new InvalidOperationException("Cannot handle the positioning mode " + _method.PositioningSettings.PositioningMode);
            }
        }

        /// <summary>
        /// Run method in "partial mode". That is to say: 
        /// 
        /// a) The non-moveable positions are reserved first, and then the rest of the positions are placed around them 
        /// b) Locked positions work on "well" level, not on cycle level as in the auto solution.
        /// 
        /// </summary>
        /// <returns>List of ErrorInfo-objects with information about errors encountered</returns>
        private List<ErrorInfo> RunPartialPositioning()
        {
            // Build list of positioning cycles with rows and positions
            var errorList = new List<ErrorInfo>();
            // includePositions is true, so every row carries its current solution position into
            // the positioner.
            List<PositioningCycle> cycleList = BuildCyclePositionList(true).ToList();

            // Mark rows in groups that do not have pooling enabled as locked position on their current injection position
            foreach (var row in cycleList.SelectMany(c => c.Rows))
            {
                // A row whose group does not allow pooling and that already holds a real position
                // is pinned there by locking it. The extra flag marks rows that were locked only
                // by this step and not by the user, so that linking to other rows can still treat
                // them as unlocked.
                var rowCurrentlyHasInjectionPosition = row.InjectPosition != null && row.InjectPosition != InjectPosition.NoViablePosition && !row.Group.PoolingAllowed;
                var backupLockState = row.LockedPosition;
                row.LockedPosition |= rowCurrentlyHasInjectionPosition;
                row.TreatAsUnlockedEvenIfLockedWhenLinkingToOtherRows = !backupLockState && rowCurrentlyHasInjectionPosition;
            }

            // Synthetic rows get ids counting down from -1. They can never clash with _posId
            // values, and write-back never matches them because it only looks up ids above 0.
            int fakedRowsId = -1;
            // Expand list of positioning cycles by new cycle-objects containing locked rows for all existing injection positions
            // (note that only those rows that have a group with Pooling enabled are allowed to pool with locked rows)
            cycleList = cycleList.SelectMany(c => c.Rows)
                .Where(r => r.Group.PoolingAllowed && r.Group.PoolingEnabled && r.InjectPosition != null && r.InjectPosition != InjectPosition.NoViablePosition && !r.InjectPosition.IsBottle)
                .GroupBy(r => r.InjectPosition)
                .Select(g => g.First())
                .Select(r => new PositioningRow(
                    locked: true,
                    toleranceMl: 0,
                    positionRowType: r.PositionRowType,
                    vials: r.Vials) { PositioningId = fakedRowsId--, Group = r.Group, Cycle = -1, SeriesId = null, InjectPosition = r.InjectPosition, LockedPosition = true, InCycleWithLockedPosition = r.InCycleWithLockedPosition, MixRatio = r.MixRatio, IsMix = r.IsMix })
                .Select(r => new PositioningCycle { Rows = { r } })
                .Concat(cycleList)
                .ToList();

            // The flask must hold the method's content, or an empty vial, with zero volume before
            // the positioner adds volumes to it.
            ReadyReagentBottleForPositioning();

            errorList.AddRange(_positioner.Position(cycleList, _method.Hotel, _method.PositioningSettings));

            // Write-back resets every linked command row id to 0, so the following rebuild assigns
            // new ids and reads back the positions just written.
            WritePositionsToModel(cycleList);

            IEnumerable<PositioningCycle> newCycleList = BuildCyclePositionList(true).ToList();
            // This second write-back is needed to set the ids from the rebuild back to 0. The
            // rebuilt rows then drive the vial lock states.
            WritePositionsToModel(newCycleList);

            SetHotelVialsLockedState(newCycleList.SelectMany(c => c.Rows));

            return errorList;
        }

        /// <summary>
        /// Rows are built without current positions. BuildCycle still keeps the position of rows
        /// that are locked, so only those stay put and everything else is placed again.
        /// </summary>
        private List<ErrorInfo> RunFullAutoPositioning()
        {
            // Build list of positioning cycles with rows and positions
            List<PositioningCycle> cycleList = BuildCyclePositionList(false).ToList();

            ReadyReagentBottleForPositioning();

            List<ErrorInfo> errorList = _positioner.Position(cycleList, _method.Hotel, _method.PositioningSettings);

            WritePositionsToModel(cycleList);

            return errorList;
        }

        private void ReadyReagentBottleForPositioning()
        {
            // Falls back to an empty vial when the method defines no custom reagent content.
            _method.Hotel.CustomReagentFlask.Content = _method.CustomReagentFlaskContent ?? new EmptyPositioningVial();
            _method.Hotel.CustomReagentFlask.Volume = 0;
        }

        /// <summary>
        /// Looks up each positioned row's command row by link id. For a bottle, every channel gets
        /// the bottle position and the lock is cleared. Otherwise the vials at the row's tray, rack
        /// and position are turned into hotel positions and handed to the channels in order.
        /// Command rows are keyed by id with ToDictionary, so two command rows with the same id
        /// would throw.
        /// </summary>
        private void WritePositionsToModel(IEnumerable<PositioningCycle> cycleList)
        {
            List<PositioningRow> rowList = cycleList.SelectMany(c => c.Rows).ToList();
            Dictionary<int, ICommandPositionRow> commandDictionary = _method.AssaySteps
                .SelectMany(step => step.TotalCycleRunCollection.CycleInstanceList)
                .SelectMany(cycleInstance => cycleInstance.CycleDataRow.TotalCommandCycleDataList())
                .SelectMany(cmd => cmd.PositionRows)
                .Where(row => row.PositionId > 0).ToDictionary(row => row.PositionId);
            foreach (PositioningRow row in rowList)
            {
                if (commandDictionary.TryGetValue(row.PositioningId, out ICommandPositionRow commandRow))
                {
                    commandRow.ErrorInformation = row.Error;
                    if (row.InjectPosition.IsBottle)
                    {
                        commandRow.PositionLocked = false;
                        foreach (ICommandChannelCycleData comChannelCycleData in commandRow.Channels)
                        {
                            comChannelCycleData.SolutionPosition = row.InjectPosition;
                        }
                    }
                    else
                    {
                        // i only advances when a channel is assigned. Vials beyond the channel
                        // count are ignored, and channels beyond the vial count keep their
                        // previous position.
                        int i = 0;
                        foreach (InjectPosition injectPosition in _method.Hotel.Trays[row.InjectPosition.HotelPosition.TrayIndex]
                            .GetVialListFromPosition(row.InjectPosition.HotelPosition.RackIndex, row.InjectPosition.HotelPosition.Position)
                            .Select(v => _method.Hotel.VialPosition(v)))
                        {
                            if (commandRow.Channels.Count > i)
                            {
                                commandRow.Channels[i++].SolutionPosition = injectPosition;
                            }
                        }
                    }
                }
            }
            // Every linked command row goes back to id 0, including those with no matching
            // positioned row, so stale ids from this run cannot match rows built in a later run.
            foreach (KeyValuePair<int, ICommandPositionRow> pair in commandDictionary)
            {
                pair.Value.PositionId = 0;
            }
        }

        /// <summary>
        /// Set IsLocked on Vial from positioned cycles
        /// </summary>
        /// <param name="positionedRows">The list of positioned PositioningRows</param>
        private void SetHotelVialsLockedState(IEnumerable<PositioningRow> positionedRows)
        {
            // Groups the positioned rows by well, so each hotel row is decided by all rows placed
            // at its defining position.
            Dictionary<InjectPosition, List<PositioningRow>> rowDictionary = positionedRows
                .GroupBy(r => r.InjectPosition)
                .ToDictionary(g => g.Key, g => g.ToList());
            foreach (HotelPositionRow rack in _method.Hotel.GetAllHotelRows(_needle))
            {
                // A hotel row counts as locked if any row placed there is locked, including rows
                // pinned during partial positioning. Every vial in that hotel row gets the same
                // state, and hotel rows where nothing is placed are unlocked.
                bool isLocked = rowDictionary.TryGetValue(rack.DefiningPosition, out List<PositioningRow> rows) && rows.Any(r => r.LockedPosition);
                foreach (Vial vial in rack.Positions.Select(pos => _method.Hotel.GetVial(pos)))
                {
                    vial.IsLocked = isLocked;
                }
            }
        }

        public IEnumerable<PositioningCycle> BuildCyclePositionList(bool includePositions)
        {
            // The filter accepts every row.
            return BuildCyclePositionList(includePositions, row => true);
        }
        
        /// <summary>
        /// Each step's previous positioning error is cleared before its rows are rebuilt. Cycle
        /// numbers start at 1 and keep counting across steps: if step one has 3 cycle instances and
        /// step two has 2, they are numbered 1–3 and 4–5. Series are searched only after all of a
        /// step's candidates have been added, and only when splitting of concentration series is
        /// prevented.
        /// </summary>
        public IEnumerable<PositioningCycle> BuildCyclePositionList(bool includePositions, Func<ICommandPositionRow,bool> rowFilter)
        {
            List<PositioningCycle> cycleList = new List<PositioningCycle>();
            foreach (AssayStep step in _method.AssaySteps)
            {
                step.PositioningError = null;
                
                _seriesFinder.BeginNewAssayStep(step.ChannelSelections.Select(c => c.IsChannelUsed));
                foreach (CycleInstance cycleInstance in step.TotalCycleRunCollection.CycleInstanceList)
                {
                    cycleList.Add(BuildCycle(includePositions, rowFilter, cycleInstance, cycleList.Count + 1));
                }
                if (_method.PositioningSettings.PreventSplitOfConcentrationSeries)
                {
                    _seriesFinder.FindSeriesInAssayStep();
                }

            }
            return cycleList;
        }

        /// <summary>
        /// Turns one cycle instance into a cycle of positioning rows. Each row is linked to its
        /// command row by a fresh id, and mix, solution and wash rows are wired to one another.
        /// </summary>
        private PositioningCycle BuildCycle(bool includePositions, Func<ICommandPositionRow, bool> rowFilter, CycleInstance cycleInstance, int cycleNumber)
        {
            var positioningCycle = new PositioningCycle();
            foreach (CommandCycleData commandCycleData in cycleInstance.CycleDataRow.TotalCommandCycleDataList())
            {
                // Links are tracked per command, so a mix or deposition row never links to a row
                // from another command.
                PositioningRow previousMixRow = null;
                PositioningRow previousNeedleWash = null;
                // Start with mix well rows and end with deposition rows
                foreach (ICommandPositionRow posRow in commandCycleData.PositionRows
                    .OrderBy(r => r.PositionRowType != PositionRowType.MixPosition)
                    .ThenBy(r => r.PositionRowType == PositionRowType.Deposition)
                    .Where(rowFilter)
                    .ToList())
                {
                    // Each row is created from the first channel's command, with volume parameters
                    // built from this command and position row.
                    PositioningRow positioningRow = posRow.Channels[0].Command.CreatePositioningRow(_method, new CommandVolumeCalculationParameters(commandCycleData, posRow), _volumeCalculator);
                    positioningRow.IsMix = commandCycleData.Command.IsMix;
                    if (positioningRow.IsMix)
                    {
                        switch (positioningRow.PositionRowType)
                        {
                            case PositionRowType.MixPosition:
                                previousMixRow = positioningRow;
                                break;
                            case PositionRowType.Injection:
                                // The injection row takes the remainder of the mix. For example,
                                // with a mix fraction of 30, the injection row gets 70 and the mix
                                // solution row gets 30.
                                positioningRow.MixRatio = 100 - (commandCycleData.Command.IsMixFractionVariable ? posRow.MixFraction : commandCycleData.Command.MixFraction);
                                positioningRow.MixWellRow = previousMixRow;
                                // If this command has no mix position row, the mix well link stays
                                // null and no back link is set.
                                if (previousMixRow != null)
                                {
                                    previousMixRow.SolutionRow = positioningRow;
                                }
                                break;
                            case PositionRowType.MixSolution:
                                positioningRow.MixRatio = commandCycleData.Command.IsMixFractionVariable
                                    ? posRow.MixFraction
                                    : commandCycleData.Command.MixFraction;
                                positioningRow.MixWellRow = previousMixRow;
                                if (previousMixRow != null)
                                {
                                    previousMixRow.MixWithSolutionRow = positioningRow;
                                }
                                break;
                        }
                    }

                    if (positioningRow.PositionRowType == PositionRowType.Wash)
                    {
                        previousNeedleWash = positioningRow;
                    }
                    else
                    {
                        if (positioningRow.PositionRowType ==
                            PositionRowType.Deposition)
                        {
                            // Deposition gets the latest wash row from the same command, or null
                            // if there is none.
                            positioningRow.DepositionRow = previousNeedleWash;
                        }
                    }

                    // Locked rows always keep their current position, even in full auto mode where
                    // includePositions is false.
                    if (positioningRow.LockedPosition || includePositions)
                    {
                        // Reads the position from the channel numbered 1; Single throws if there
                        // is no such channel or more than one.
                        var channelCyclyDataRow = posRow.Channels.Single(c => c.ChannelNumber == 1);
                        positioningRow.InjectPosition = channelCyclyDataRow.SolutionPosition;
                    }
                    // The same id goes on both rows, and write-back relies on it to find the
                    // command row again.
                    positioningRow.PositioningId = _posId;
                    posRow.PositionId = _posId;
                    _posId++;
                    positioningRow.Cycle = cycleNumber;
                    positioningCycle.Rows.Add(positioningRow);
                    // Every built row, not only unlocked ones, becomes a series candidate.
                    _seriesFinder.AddCandidate(posRow.Channels[0].Command, positioningRow);
                }
            }
            return positioningCycle;
        }

        private void RaisePositioningUpdated()
        {
            // Subscribers to PositioningUpdatedFirst are always notified before those of
            // PositioningUpdated.
            PositioningUpdatedFirst?.Invoke(this, EventArgs.Empty);
            PositioningUpdated?.Invoke(this, EventArgs.Empty);
        }

        public void DisablePositioning()
        {
            _enabled = false;
        }

        public void EnablePositioning()
        {
            _enabled = true;
        }

        public bool PlateNameError { get; set; }


        /// <summary>
        /// Walks every step, including nested ones, and unlocks each row whose group is this same
        /// instance. Row types not listed in the switch have no group, so they never match. A
        /// FlankingInjection row whose command is not an AbaCommand throws on the cast.
        /// </summary>
        public void UnlockAllInGroup(PositioningGroup group)
        {
            foreach (var step in _method.AllStepsRecursively())
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    foreach (var comCycleData in cycle.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var row in comCycleData.PositionRows)
                        {
                            PositioningGroup g = null;
                            switch (row.PositionRowType)
                            {
                                case PositionRowType.Injection:
                                    g = row.Channels[0].Command.PositioningGroup;
                                    break;
                                case PositionRowType.MixSolution:
                                    g = row.Channels[0].Command.MixSolutionGroup;
                                    break;
                                case PositionRowType.MixPosition:
                                    g = row.Channels[0].Command.MixWellGroup;
                                    break;
                                case PositionRowType.Predip:
                                    g = row.Channels[0].Command.PredipGroup;
                                    break;
                                case PositionRowType.PredipMixSolution:
                                    g = row.Channels[0].Command.PredipMixSolutionGroup;
                                    break;
                                case PositionRowType.FlankingInjection:
                                    var flankCommand = (AbaCommand)(object)row.Channels[0].Command;
                                    g = flankCommand.FlankingSolutionGroup;
                                    break;
                            }
                            if (ReferenceEquals(g, group))
                            {
                                row.PositionLocked = false;
                            }
                        }
                    }
                }
            }
        }

        public bool AskToUnlockGroup()
        {
            // Only an explicit Yes counts as consent; any other response returns false.
            return _dialogService.ShowMessageBoxYesNo(
                "Unlocking locked rows in this group might make pooling more efficient, do you wish to do that?") == DialogResponse.Yes;
        }

        /// <summary>
        /// Uses the same row-type-to-group mapping as UnlockAllInGroup and stops at the first
        /// locked row that belongs to the group.
        /// </summary>
        public bool GroupHasLockedPositions(PositioningGroup group)
        {
            foreach (var step in _method.AllStepsRecursively())
            {
                foreach (var cycle in step.TotalCycleRunCollection)
                {
                    foreach (var comCycleData in cycle.CycleDataRow.TotalCommandCycleDataList())
                    {
                        foreach (var row in comCycleData.PositionRows)
                        {
                            PositioningGroup g = null;
                            switch (row.PositionRowType)
                            {
                                case PositionRowType.Injection:
                                    g = row.Channels[0].Command.PositioningGroup;
                                    break;
                                case PositionRowType.MixSolution:
                                    g = row.Channels[0].Command.MixSolutionGroup;
                                    break;
                                case PositionRowType.MixPosition:
                                    g = row.Channels[0].Command.MixWellGroup;
                                    break;
                                case PositionRowType.Predip:
                                    g = row.Channels[0].Command.PredipGroup;
                                    break;
                                case PositionRowType.PredipMixSolution:
                                    g = row.Channels[0].Command.PredipMixSolutionGroup;
                                    break;
                                case PositionRowType.FlankingInjection:
                                    var flankCommand = (AbaCommand)(object)row.Channels[0].Command;
                                    g = flankCommand.FlankingSolutionGroup;
                                    break;
                            }
                            if (ReferenceEquals(g, group) && row.PositionLocked)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        public void ShowUnableToLockWithFailedPositioningDialogue() => _dialogService.ShowMessageBoxError("Existing positioning errors prevent use of this feature. Fix errors and try again.");
    }
}
