/*
 * Runs positioning for a single interactive-run command. Each run resets every vial in the racks
 * at positions 1 and 2 of each tray passed to the constructor. It then books and locks the vial
 * row at the command's current solution position, filling it with that command's positioning
 * vials, group and volume. The outcome is stored in LastPositioningSuccessful and
 * LastPositioningErrors. Two events notify listeners each time a run finishes.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;

#pragma warning disable 1591

namespace Solrato.Platform20.Control.InteractiveRunBusiness.Positioning
{
    public class InteractiveRunPositioningHandler : IPositioningHandler
    {
        private readonly InteractiveRunCommandModel _interactiveRunCommandModel;
        private readonly List<PositioningTray> _trays;
        private readonly Method _method;
        private readonly MultiNeedle _needle;
        private readonly IDialogService _dialogService;

        public int TrayIndex { get; set; }


        public bool LastPositioningSuccessful { get; private set; }

        public List<ErrorInfo> LastPositioningErrors { get; private set; }

        public bool PlateNameError { get; set; }

        public IInjectVolumeCalculator VolumeCalculator { get; }

        public event EventHandler<EventArgs> PositioningUpdated;

        public event EventHandler<EventArgs> PositioningUpdatedFirst;

        public InteractiveRunPositioningHandler(InteractiveRunCommandModel interactiveRunCommandModel,
            List<PositioningTray> trays,
            Method method,
            MultiNeedle needle,
            IInjectVolumeCalculator volumeCalculator,
            IDialogService dialogService)
        {
            _interactiveRunCommandModel = interactiveRunCommandModel;
            _trays = trays;
            _method = method;
            _needle = needle;
            _dialogService = dialogService;

            VolumeCalculator = volumeCalculator;

            // Starts as successful with no errors, so both properties read as a success before any
            // positioning has run.
            LastPositioningSuccessful = true;
            LastPositioningErrors = new List<ErrorInfo>();
        }

        public bool AskToUnlockGroup()
        {
            throw new NotImplementedException();
        }

        public bool AskUserTooFewPositionsAvailableChangeToAutoPopulate()
        {
            throw new NotImplementedException();
        }

        public void DisablePositioning()
        {
        }

        public void EnablePositioning()
        {
        }

        public bool GroupHasLockedPositions(PositioningGroup group)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs without an error dialog. The tray-index overload stores the index first.
        /// </summary>
        public bool RunPositioning()
        {
            return RunPositioning(false, false);
        }

        public bool RunPositioning(int trayIndex)
        {
            TrayIndex = trayIndex;
            return RunPositioning(false, false);
        }

        /// <summary>
        /// When showErrorDialog is true, only the first error is shown. A "Positioning failed"
        /// header and a blank line are put before it, unless the error says its message already
        /// includes a header.
        /// </summary>
        public bool RunPositioning(bool showErrorDialog, bool forceRebuildOfTotalCycleCollection)
        {
            List<ErrorInfo> errors = RunFullAutoPositioning();
            if (errors.Count > 0)
            {
                if (showErrorDialog)
                {
                    var error = errors[0];

                    var errorMessage = error.IsHeaderIncludedInErrorMessage
                        ? error.ErrorMessage
                        : $"Positioning failed" + Environment.NewLine +
                          Environment.NewLine + error.ErrorMessage;

                    _dialogService.ShowMessageBoxError(errorMessage
                    );
                }
                LastPositioningSuccessful = false;
            }
            else
            {
                LastPositioningSuccessful = true;
            }
            // The error list is replaced on every run, so after a success it holds the empty list
            // that RunFullAutoPositioning returned.
            LastPositioningErrors = errors;

            // Listeners are notified after both properties are updated, whether or not positioning
            // succeeded.
            RaisePositioningUpdated();

            return LastPositioningSuccessful;
        }

        public void ShowUnableToLockWithFailedPositioningDialogue()
        {
            throw new NotImplementedException();
        }

        public void UnlockAllInGroup(PositioningGroup group)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PositioningCycle> BuildCyclePositionList(bool includePositions)
        {
            throw new NotImplementedException();
        }

        public void RaisePositioningUpdated()
        {
            // All PositioningUpdatedFirst handlers run before any PositioningUpdated handler.
            PositioningUpdatedFirst?.Invoke(this, EventArgs.Empty);
            PositioningUpdated?.Invoke(this, EventArgs.Empty);
        }

        #region Private methods

        private List<ErrorInfo> RunFullAutoPositioning()
        {
            // A single-needle instrument uses the Series1 error set; any other needle count uses
            // Series8.
            ErrorHandler errorHandler = new ErrorHandler(_method.Hotel,
                _needle.NumberOfNeedles == 1
                    ? ErrorHandler.Series1Errors
                    : ErrorHandler.Series8Errors);

            var commandPositionRow = _interactiveRunCommandModel.GetCommandPositionRow();
            // Only the first channel's solution position decides where the command is placed.
            var position = commandPositionRow.Channels[0].SolutionPosition;

            EmptyPositioningVial emptyPositioningVial = new EmptyPositioningVial();
            foreach (var trays in _trays)
            {
                // RackAtPosition keys start at 1, so indexes 0 and 1 reset the racks at positions
                // 1 and 2.
                for (var invertedRackIndex = 0; invertedRackIndex <= 1; invertedRackIndex++)
                {
                    var rack = trays.RackAtPosition[invertedRackIndex + 1];
                    foreach (var vial in rack.Vials)
                    {
                        vial.VialContent = emptyPositioningVial;
                        vial.Volume = 0;
                        vial.IsBooked = false;
                        vial.IsLocked = false;
                    }
                }
            }

            // The placement tray comes from the command model's LocalTrays, not from the list
            // cleared above. RackIndex is zero-based, so RackIndex 0 selects RackAtPosition[1].
            if (position.HotelPosition != null)
            {
                var tray = _interactiveRunCommandModel.LocalTrays[position.HotelPosition.TrayIndex];
                var rack = tray.RackAtPosition[position.HotelPosition.RackIndex + 1];
                var vialRow = rack.GetVialRow(position.HotelPosition.Position, _needle);

                // Vial i takes channel i's command data, so the position row needs at least as
                // many channels as the vial row has vials. Every vial gets the same volume from
                // the command model.
                for (int channelCounter = 0;
                     channelCounter < vialRow.Vials.Count;
                     channelCounter++)
                {
                    vialRow.Vials[channelCounter].VialContent =
                        commandPositionRow.Channels[channelCounter].Command.CreatePositioningVial(
                            _method,
                            commandPositionRow.Channels[channelCounter],
                            PositionRowType.Injection);
                    vialRow.Vials[channelCounter].Group = commandPositionRow.Channels[channelCounter].Command.PositioningGroup;
                    vialRow.Vials[channelCounter].Volume = _interactiveRunCommandModel.GetVolume();
                    vialRow.Vials[channelCounter].IsBooked = true;
                    vialRow.Vials[channelCounter].IsLocked = true;
                }
            }
            else
            {
                // Without a hotel position nothing is booked and an OutOfPositions error is added,
                // which RunPositioning reports as a failure.
                errorHandler.AddError(null, ErrorType.OutOfPositions);
            }

            return errorHandler.ErrorList;
        }

        #endregion
    }
}
