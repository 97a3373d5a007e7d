/*
 * Represents one row of a variable table, tied to one cycle instance (or to none, for the
 * create-new-cycle row) and to a zero-based Channel. Rows read and write per-channel solution
 * names in the cycle's command data. They add one to Channel wherever the method or channel data
 * expect one-based channel numbers. Changing a solution first unlocks position rows whose locked
 * solution position is shared with another locked row, then can rerun positioning. The static
 * RunningBuffer is overwritten by every constructor, so all rows see the running buffer of the
 * method used by the row built most recently.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using System.Linq;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    public class VariableTableRowViewModel : PropertyChangedNotifier
    {
        private readonly Method _method;
        internal readonly AssayStep AssayStep;
        private readonly IPositioningHandler _positioningHandler;
        private readonly IDialogService _dialogService;
        private readonly ReagentBottle8K _bottle;
        private readonly bool _isGxPPublished;
        private bool _isSelectedOnTray;
        public CycleInstance CycleInstance { get; }
        public int Channel { get; }
        /// <summary>
        /// A null CycleInstance marks the create-new-cycle row. Members that reach through
        /// CycleInstance, such as PositionRowFor, throw a NullReferenceException on such a row.
        /// </summary>
        public bool IsCreateNewCycleRow => CycleInstance == null;
        /// <summary>
        /// Zero-based position of this instance in the step's cycle run collection, or -1 when the
        /// instance is not in that collection.
        /// </summary>
        public int Cycle => AssayStep.CycleRunCollection.ToList().IndexOf(CycleInstance);
        public bool IsSelectedOnTray
        {
            get => _isSelectedOnTray;
            set => SetAndRaise(value, () => IsSelectedOnTray, ref _isSelectedOnTray);
        }

        public VariableTableRowViewModel(
            Method method,
            AssayStep assayStep,
            CycleInstance cycleInstance,
            int channel,
            IPositioningHandler positioningHandler,
            IDialogService dialogService,
            ReagentBottle8K bottle,
            bool isGxPPublished)
        {
            _method = method;
            AssayStep = assayStep;
            CycleInstance = cycleInstance;
            Channel = channel;
            _positioningHandler = positioningHandler;
            _dialogService = dialogService;
            _bottle = bottle;
            _isGxPPublished = isGxPPublished;
            // Static assignment, so constructing any row replaces the value for every row.
            RunningBuffer = _method.RunningBuffer;

            // The event carries no channel filter, so every row raises IsChannelUsed on any
            // channel change of the method.
            _method.ChannelUseChanged += (sender, args) => RaisePropertyChanged(() => IsChannelUsed);
        }

        #region PositionRow

        public ICommandPositionRow PositionRowFor(
            BaseCommand command,
            PositionRowType positionRowType)
        {
            return PositionRowFor(0, command, positionRowType);
        }

        public ICommandPositionRow PositionRowFor(
            int positionRowIndex,
            BaseCommand command,
            PositionRowType positionRowType)
        {
            // First throws if no command data has the command's Id. FirstOrDefault returns null
            // when fewer than positionRowIndex + 1 rows of the type exist. Index 1, for example,
            // yields the second Injection row.
            return CycleInstance.CycleDataRow.TotalCommandCycleDataList().First(l => l.Command.Id == command.Id)
                .PositionRows.Where(x => x.PositionRowType == positionRowType)
                .Skip(positionRowIndex).FirstOrDefault();
        }

        #endregion

        #region ChannelData

        public ICommandChannelCycleData ChannelData(
            int positionRowIndex,
            BaseCommand command,
            PositionRowType positionRowType)
        {
            // Channel 0 matches ChannelNumber 1. A null position row or a missing channel makes
            // this throw.
            return PositionRowFor(positionRowIndex, command, positionRowType).Channels
                .First(c => c.ChannelNumber == Channel + 1);
        }

        #endregion

        #region Channel use

        public bool IsChannelUsed => _method.IsChannelUsed(Channel + 1);

        public void SetIsChannelUsed(bool usage) => _method.SetIsChannelUsed(Channel + 1, usage);

        #endregion ChannelUse

        #region Solution

        public string Solution(BaseCommand command, PositionRowType positionRowType)
        {
            // An unused channel shows the method's running buffer instead of the stored solution
            // name.
            return IsChannelUsed
                ? ChannelData(0, command, positionRowType).SolutionName
                : _method.RunningBuffer;
        }

        public void UpdateSolution(BaseCommand command, PositionRowType positionRowType, string value)
        {
            UpdateSolution(command, positionRowType, value, true);
        }

        public void UpdateSolution(
            BaseCommand command,
            PositionRowType positionRowType, 
            string value, 
            bool runPositioning)
        {
            // Returning early on an unchanged name skips both the unlocking and the repositioning.
            if (ChannelData(0, command, positionRowType).SolutionName == value)
            {
                return;
            }

            // The Injection row is unlock-checked whatever positionRowType is being changed.
            UnlockRowIfNecessary(0, command, PositionRowType.Injection);
            if (command.UsePredipPosition && positionRowType == PositionRowType.Injection)
            {
                UnlockRowIfNecessary(0, command, PositionRowType.Predip);
            }
            if (command.UsePredipMixSolutionPosition && positionRowType == PositionRowType.MixSolution)
            {
                UnlockRowIfNecessary(0, command, PositionRowType.PredipMixSolution);
            }

            // The new name is written only after any unlocking, so the position comparisons above
            // still use the old rows.
            ChannelData(0, command, positionRowType).SolutionName = value;

            if (runPositioning)
            {
                // Both flags are false here, so no error dialog is shown.
                _positioningHandler.RunPositioning(false, false);
            }
        }

        private void UnlockRowIfNecessary(
            int positionRowIndex,
            BaseCommand command,
            PositionRowType positionRowType)
        {
            // Only channel 0's solution position is used to identify the row's position.
            var position = PositionRowFor(positionRowIndex, command, positionRowType).Channels[0].SolutionPosition;

            // Counts locked position rows across all steps, cycles and commands whose channel-0
            // position equals this row's position. Example: this row and one other are locked at
            // the same position, so the count is 2 and this row is unlocked. If only this row is
            // locked there, the count is 1 and it stays locked.
            if (_method.AssaySteps
                .SelectMany(step => step.TotalCycleRunCollection,                
                    (step, cycle) => new { step, cycle })
                .SelectMany(a => a.cycle.CycleDataRow.TotalCommandCycleDataList(),
                    (a, commandCycleData) => new { a, commandCycleData })
                .SelectMany(a => a.commandCycleData.PositionRows,
                    (a, positionRow) => positionRow)
                .Where(positionRow => positionRow.Channels[0].SolutionPosition.Equals(position) && positionRow.PositionLocked)
                .Count() > 1)
            {
                PositionRowFor(positionRowIndex, command, positionRowType).PositionLocked = false;
            }
        }

        public void RunPositioning(bool showErrorDialog)
        {
            _positioningHandler.RunPositioning(showErrorDialog, false);
        }

        public static string RunningBuffer { get; set; }

        /// <summary>
        /// Unused channel gives RunningBuffer. Used and variable gives an empty string. Used and
        /// not variable gives modelSolutionName.
        /// </summary>
        public static string CheckChannelUseChangeAndUpdateSolutionContent(bool isChannelUsed,
            bool isVariable, string modelSolutionName)
        {
            return !isChannelUsed ? RunningBuffer :
                isVariable ? string.Empty: modelSolutionName;
        }
        #endregion Solution
    }
}
