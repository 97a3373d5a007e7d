/*
 * Lists existing chips from the run service ten per page and lets the user dock the selected one.
 * UpdateChipList replaces the row view models for a page, wires each row's IsSelectedChanged to
 * OnActionSelectionChanged, and selects the first row. Selecting a row deselects the others and
 * loads that chip's immobilization history and latest chip spots to build ChipInfoViewModel. A
 * page change in PaginationViewModel reloads the list with the matching skip count.
 * DockSelectedChipCommand starts the dock step with the selected chip's data while the activity
 * awaits user input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Resources.Components.Pagination;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    /// <summary>
    /// Lets the user dock an existing chip for the multistep activity it receives. The door view
    /// model is shared with the dock view model.
    /// </summary>
    public class ChangeChipToolSelectExistingChipViewModel : ValidatingViewModel
    {
        private readonly InstrumentActivityQueuedRequestMultiStep _instrumentActivity;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Page size used both by the pagination control and to turn a page number into a skip
        /// count.
        /// </summary>
        private const int ItemsOnEachPage = 10;
        /// <summary>
        /// Replaced by a fresh run service on each UpdateChipList call; only the one held at
        /// disposal time is disposed in Dispose.
        /// </summary>
        private IRunService _runService;
        private readonly IServiceFactory _serviceFactory;

        private PaginationViewModel _paginationViewModel;
        private ChangeChipToolExistingChipViewModel _selectedChipViewModel;
        private bool _isDisposed;

        public OpenChipDoorViewModel OpenChipDoorViewModel { get; }
        public ChangeChipToolSelectExistingChipViewModel(InstrumentActivityQueuedRequestMultiStep instrumentActivity,
            IControlSoftware controlSoftware, IDialogService dialogService, IServiceFactory serviceFactory,
            OpenChipDoorViewModel openChipDoorViewModel)
        {
            OpenChipDoorViewModel = openChipDoorViewModel;
            _instrumentActivity = instrumentActivity;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;

            _serviceFactory = serviceFactory;

            DockSelectedChipCommand = new DelegateCommand(DockChip, CanDockChip);
            // Evaluates CanExecute once at construction; nothing is selected yet, so the command
            // starts disabled.
            DockSelectedChipCommand.RaiseCanExecuteChanged();

            // Pagination starts with zero items, and UpdateChipList supplies the real total after
            // the first load.
            PaginationViewModel = new PaginationViewModel(ItemsOnEachPage, 0);
            PaginationViewModel.PageSelectionChanged += PageChanged;
        }

        /// <summary>
        /// Raises dock chip ccommand.
        /// </summary>
        public DelegateCommand DockSelectedChipCommand { get; }

        /// <summary>
        /// Re-queries the dock command and the list's enabled state, since both depend on the
        /// activity state that changes as the run progresses.
        /// </summary>
        public void Update()
        {
            DockSelectedChipCommand.RaiseCanExecuteChanged();

            // input allowed has property has been dynamicly changed. Need to check this as well.
            RaisePropertyChanged(() => IsAvailableChipsEnabled);
        }

        /// <summary>
        /// Does the same work as Update; it exists so the dock view model can call it during a
        /// reset.
        /// </summary>
        public void ResetToUserInputRequired()
        {
            DockSelectedChipCommand.RaiseCanExecuteChanged();

            // input allowed has property has been dynamicly changed. Need to check this as well.
            RaisePropertyChanged(() => IsAvailableChipsEnabled);
        }

        public PaginationViewModel PaginationViewModel
        {
            get { return _paginationViewModel; }
            set
            {
                if (_paginationViewModel == value) return;

                _paginationViewModel = value;
                RaisePropertyChanged(() => PaginationViewModel);
            }
        }

        public ChangeChipToolExistingChipViewModel SelectedChipViewModel
        {
            get { return _selectedChipViewModel; }
            set
            {
                // The dock command's CanExecute depends on the selection, so it is re-queried
                // whenever the selection changes.
                if (_selectedChipViewModel == value)
                    return;

                _selectedChipViewModel = value;
                DockSelectedChipCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SelectedChipViewModel);
            }
        }

        /// <summary>
        /// Gets the chip info view model.
        /// </summary>
        public ChipInfoViewModel ChipInfoViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Acts only when a row becomes selected. Deselecting the other rows raises their events
        /// too, but those return here with IsSelected false and do nothing.
        /// </summary>
        private void OnActionSelectionChanged(ChangeChipToolExistingChipViewModel chipViewModel)
        {
            if (chipViewModel.IsSelected)
            {
                DeselectAllOtherInstrumentActionViewModels(chipViewModel);
                SelectedChipViewModel = chipViewModel;
                List<ActivityHistory> activityHistories;
                Chip chip;
                // Each service is created for one query and disposed by its using block.
                using (var controlService = _serviceFactory.CreateControlService())
                {
                    activityHistories = controlService.GetImmobilizationActivityHistoriesByChipId(_selectedChipViewModel.ChipId);
                }

                using (var runService = _serviceFactory.CreateRunService())
                {
                    chip = runService.GetLatestChipChipSpotsAndSpots(_selectedChipViewModel.ChipId);
                }

                // The chip, its activity histories and the current instrument type together build
                // the detail panel, and its PropertyChanged is raised by hand because the setter
                // is an auto-property.
                var chipInfoModel = new ChipInfoModel(chip, activityHistories, _controlSoftware.Instrument.CurrentInstrument.Type);
                ChipInfoViewModel = new ChipInfoViewModel(chipInfoModel);
                RaisePropertyChanged(() => ChipInfoViewModel);
            }
        }

        private void DeselectAllOtherInstrumentActionViewModels(ChangeChipToolExistingChipViewModel selectedChipViewModel)
        {
            foreach (var actionViewModel in AvailableChips)
            {
                if (actionViewModel != selectedChipViewModel)
                {
                    actionViewModel.IsSelected = false;
                }
            }
        }
        public List<ChangeChipToolExistingChipViewModel> AvailableChips { get; private set; }

        /// <summary>
        /// The list is enabled only before the first action has started or while the activity is
        /// waiting for user input.
        /// </summary>
        public bool IsAvailableChipsEnabled =>
            _instrumentActivity.MultiStepState == MultiStepActivityState.FirstActionNotStarted ||
            _instrumentActivity.MultiStepState == MultiStepActivityState.UserInputRequired;

        private void DockChip()
        {
            if (SelectedChipViewModel != null)
            {
                // Starts the dock step using the selected row's type, name, lot number and id.
                var requestResult = _controlSoftware.StartChipChangeStepDock(_instrumentActivity.RequestId, SelectedChipViewModel.ChipType, SelectedChipViewModel.ChipName, SelectedChipViewModel.ChipLotNumber, SelectedChipViewModel.ChipId);

                // An error result is shown to the user. On success, the command and list state are
                // re-evaluated because the activity has moved on from waiting for input.
                if (requestResult.Result == InstrumentActivityRequestResult.ResultType.Error)
                {
                    _dialogService.ShowMessageBoxError(requestResult.ErrorText);
                }
                else
                {
                    DockSelectedChipCommand.RaiseCanExecuteChanged();
                    RaisePropertyChanged(() => IsAvailableChipsEnabled);
                }
            }
        }

        /// <summary>
        /// Requires a selection plus the same three activity conditions that the dock view model
        /// uses for IsInputAllowed.
        /// </summary>
        private bool CanDockChip()
        {
            return SelectedChipViewModel != null
                    && _instrumentActivity.InstrumentActivityNeedsUserInput() &&
                    !_instrumentActivity.IsInstrumentActivityInputCompleted() &&
                    !_instrumentActivity.IsInstrumentActivityStateRunningNotAborting();
        }

        private void PageChanged(object sender, EventArgs e)
        {
            // Worked case: ShownPage 3 gives (3 - 1) * 10 = 20 skipped chips, and keepPage true
            // keeps pagination on page 3.
            var skippedItems = (PaginationViewModel.ShownPage - 1) * ItemsOnEachPage;
            UpdateChipList(skippedItems, true);
        }

        public void UpdateChipList(int skipItems, bool keepPage)
        {
            // Without a factory or a run service, the method returns early and the current list
            // stays as it is.
            if (_serviceFactory == null)
            {
                return;
            }

            _runService = _serviceFactory.CreateRunService();
            if (_runService == null)
            {
                return;
            }

            // Old rows are detached and disposed before the new page is built.
            ClearAvailableChips();

            var actionViewModels = new List<ChangeChipToolExistingChipViewModel>();

            // When the current instrument's Ifc spots are known, their count is passed as the
            // third argument to GetPagedChips; if any link in that chain is null, null is passed
            // instead.
            var chips = _controlSoftware?.Instrument?.CurrentInstrument?.Ifc?.Spots != null ? 
                _runService.GetPagedChips(skipItems, ItemsOnEachPage, _controlSoftware?.Instrument?.CurrentInstrument?.Ifc?.Spots.Count) :
                _runService.GetPagedChips(skipItems, ItemsOnEachPage, null);

            foreach (var chip in chips.Items)
            {
                var viewModel = new ChangeChipToolExistingChipViewModel(chip);
                // Each row gets a handler that captures the row itself, so
                // OnActionSelectionChanged knows which row changed.
                viewModel.IsSelectedChanged += ChipViewModelIsSelectedChanged(viewModel);
                actionViewModels.Add(viewModel);
            }

            AvailableChips = actionViewModels;
            RaisePropertyChanged(() => AvailableChips);

            // Selecting the first row fires its event and loads its details. An empty page selects
            // nothing and leaves SelectedChipViewModel as it was.
            var firstOrDefault = AvailableChips.FirstOrDefault();
            if (firstOrDefault != null)
                firstOrDefault.IsSelected = true;

            // The total count is passed with keepPage so that a page change does not reset the
            // shown page.
            PaginationViewModel.SetTotalNumberOfItems(chips.TotalCount, keepPage);
        }

        private void ClearAvailableChips()
        {
            if (AvailableChips != null)
            {
                foreach (var chipViewModel in AvailableChips)
                {
                    chipViewModel.IsSelectedChanged -= ChipViewModelIsSelectedChanged(chipViewModel);
                    chipViewModel.Dispose();
                }
                AvailableChips.Clear();
            }
        }

        /// <summary>
        /// Builds a new delegate for each call that forwards to OnActionSelectionChanged for the
        /// captured row.
        /// </summary>
        private EventHandler ChipViewModelIsSelectedChanged(ChangeChipToolExistingChipViewModel chipViewModel)
        {
            return (sender, args) => OnActionSelectionChanged(chipViewModel);
        }

        /// <summary>
        /// Runs once and only when disposing: it clears the rows, detaches and disposes pagination,
        /// and disposes the last run service. The base Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    ClearAvailableChips();

                    if (PaginationViewModel != null)
                    {
                        PaginationViewModel.PageSelectionChanged -= PageChanged;
                        PaginationViewModel.Dispose();
                        _paginationViewModel = null;
                    }

                    _runService?.Dispose();
                    _runService = null;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
