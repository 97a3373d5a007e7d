/*
 * Lets the user finish a queued interactive run that is waiting for user action, by choosing a
 * data collection rate, flow cells or channels, reference flow cells, a buffer and concentration
 * units before sending the run. Each selection updates a bound property and asks the send command
 * to re-check whether it can run. A flow-cell choice rebuilds the reference options, and a buffer
 * change is pushed to the queued request and to the runtime predictor. On send, the chosen values
 * are written into the shared Method, MDL is generated, a hotel of trays is built from the local
 * rack definitions, and the request is completed through the control software. Child view models
 * report back through the public callback methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public partial class InstrumentActionInteractiveRunActionPendingViewModel : PropertyChangedNotifier, IEditConcentrationUnitsViewModelCallback, IBufferSelectorViewModelCallback, ICallbackInstrumentActionInteractiveRunActionPendingViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly AssayManager _assayManager;        
        private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
        private readonly MethodBuilderConfiguration _instrumentConfiguration;
        private readonly InteractiveRunRuntimePredictor _interactiveRunRuntimePredictor;
        /// <summary>
        /// Template trays: SendToInstrument copies the rack definitions at positions 1 and 2 of the
        /// first tray into every hotel tray.
        /// </summary>
        private readonly List<PositioningTray> _localTrays;        
        /// <summary>
        /// The method model that the selections, the concentration unit settings, the plate
        /// definitions and the hotel are written into before it is attached to the activity
        /// parameters.
        /// </summary>
        private readonly Method _method;
        private readonly DelegateCommand _sendToInstrumentCommand;
        private bool _isEditConcentrationUnitsActive;
        private CheckAllChannelViewModel _checkAllChannelViewModel;
        private DataCollectionRateViewModel _selectedDataCollectionRate;
        private FlowCellsViewModel _selectedUseFlowCellsViewModel;
        private IList<ReferenceFlowCellsViewModel> _referenceFlowCellsViewModels;
        private ReferenceFlowCellsViewModel _selectedReferenceFlowCellsViewModel;

        public ICommand OpenEditConcentrationUnitsCommand { get; }

        public ICommand SendToInstrumentCommand
        {
            get { return _sendToInstrumentCommand; }
        }

        public Object ReadyToStartButtonTooltip
        {
            get { return ""; }
        }

        public StepQueueEditableViewModel StepQueueViewModel { get; }

        public IBufferSelectorViewModel BufferSelectorViewModel { get; }

        public bool ShowBottleSelection { get; }

        public bool ShowFlowCellSelection { get; }

        public bool ShowChannelsSelection { get; }

        public bool IsEditConcentrationUnitsActive
        {
            get { return _isEditConcentrationUnitsActive; }
            set
            {
                // Returns early on an unchanged value, so no PropertyChanged event is raised.
                if (_isEditConcentrationUnitsActive == value)
                {
                    return;
                }
                _isEditConcentrationUnitsActive = value;
                RaisePropertyChanged(() => IsEditConcentrationUnitsActive);
            }
        }

        public string CurrentUnitText
        {
            get
            {
                var unitList = new StringBuilder();
                unitList.Append("Current unit: ");

                var value = "";
                // If all settings share one unit, the text shows that unit, preferring the
                // editor's current selection. For example, four nM settings with no selection give
                // "Current unit: nM". Two or more distinct units, or no settings at all, give
                // "Current unit: varies".
                var distinctUnits = (from setting in _method.ConcentrationUnitSettings
                                     select setting.ConcentrationUnitType).Distinct().ToList();

                if (distinctUnits.Count == 1)
                {
                    value = EditConcentrationUnitsViewModel.SelectedConcentrationUnit != null ? EditConcentrationUnitsViewModel.SelectedConcentrationUnit.DisplayName : distinctUnits.First().ToString();
                }
                else
                {
                    value = "varies";
                }

                unitList.Append(value);

                return unitList.ToString();
            }
        }

        public List<UsedChannelViewModel> ChannelUses { get; }

        public IList<DataCollectionRateViewModel> DataCollectionRates { get; }

        public CheckAllChannelViewModel CheckAllChannelViewModel
        {
            get { return _checkAllChannelViewModel; }
            set
            {
                SetAndRaise(value, () => CheckAllChannelViewModel, ref _checkAllChannelViewModel);
            }
        }

        public DataCollectionRateViewModel SelectedDataCollectionRate
        {
            get { return _selectedDataCollectionRate; }
            set
            {
                SetAndRaise(value, () => SelectedDataCollectionRate, ref _selectedDataCollectionRate);
            }
        }

        public IList<FlowCellsViewModel> UseFlowCellsViewModels { get; }

        public FlowCellsViewModel SelectedUseFlowCellsViewModel
        {
            get
            {
                return _selectedUseFlowCellsViewModel;
            }
            set
            {
                SetAndRaise(value, () => SelectedUseFlowCellsViewModel, ref _selectedUseFlowCellsViewModel);
                // Runs on every set, so the reference-flow-cell options are rebuilt and reset each
                // time a flow-cell option is chosen.
                OnFlowCellsSelected();
            }
        }

        public IList<ReferenceFlowCellsViewModel> ReferenceFlowCellsViewModels
        {
            get { return _referenceFlowCellsViewModels; }
            set
            {
                SetAndRaise(value, () => ReferenceFlowCellsViewModels, ref _referenceFlowCellsViewModels);
            }
        }

        public ReferenceFlowCellsViewModel SelectedReferenceFlowCellsViewModel
        {
            get { return _selectedReferenceFlowCellsViewModel; }
            set
            {
                SetAndRaise(value, () => SelectedReferenceFlowCellsViewModel, ref _selectedReferenceFlowCellsViewModel);
            }
        }

        public TrayEditorViewModel TrayEditorViewModel { get; private set; }

        public EditConcentrationUnitsViewModel EditConcentrationUnitsViewModel { get; }

        /// <summary>
        /// Replaces the method's concentration unit settings with four nM entries (Capture,
        /// Enhancement, Analyte, General) and wraps each one in a view model.
        /// ConcentrationUnitTypes is read here, so it must already be assigned when this runs.
        /// </summary>
        private List<CommandTypeWithConcentrationViewModel> CreateCommandTypeWithConcentrationList()
        {
            var list = new List<CommandTypeWithConcentrationViewModel>();

            //Add concentration unit settings for command types that uses a concentration unit
            _method.ConcentrationUnitSettings = new List<ConcentrationUnitSetting>
            {
                new ConcentrationUnitSetting(ConcentrationUnit.nM) {CommandType = CommandType.Capture},
                new ConcentrationUnitSetting(ConcentrationUnit.nM) {CommandType = CommandType.Enhancement},
                new ConcentrationUnitSetting(ConcentrationUnit.nM) {CommandType = CommandType.Analyte},
                new ConcentrationUnitSetting(ConcentrationUnit.nM) {CommandType = CommandType.General},
            };

            foreach (var concentrationUnitSetting in _method.ConcentrationUnitSettings)
            {
                list.Add(new CommandTypeWithConcentrationViewModel(concentrationUnitSetting, ConcentrationUnitTypes, false, false));
            }

            return list;
        }

        public IList<ConcentrationUnitTypeViewModel> ConcentrationUnitTypes { get; }

        /// <summary>
        /// Any change in the tray editor, such as a plate being added, can change whether sending
        /// is allowed, so the send command is asked to re-check.
        /// </summary>
        private void TrayEditorViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IsOkToStart();
            _sendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        private BufferSelection Convert(BufferPosition defaultBufferPosition)
        {
            // Any value not listed falls back to buffer A.
            switch (defaultBufferPosition)
            {
                case BufferPosition.A: return BufferSelection.A;
                case BufferPosition.B: return BufferSelection.B;
                case BufferPosition.C: return BufferSelection.C;
                case BufferPosition.D: return BufferSelection.D;
                default: return BufferSelection.A;
            }
        }

        /// <summary>
        /// Sending needs the queued request to be in the UserActionRequired state and a microplate
        /// shown on the left or right plate. When flow-cell selection is shown, a real flow-cell
        /// option must also be chosen rather than the "Select" placeholder; that branch wins even
        /// if channel selection is also shown. Otherwise, with channel selection shown, at least
        /// one channel must be marked used. With neither shown, the result is false.
        /// </summary>
        private bool IsOkToStart()
        {
            var stateOk = _instrumentActivityListItem.State == InstrumentActivityRequestState.UserActionRequired;
            var plateAdded = TrayEditorViewModel.LeftPlate.ShowMicroplateView || TrayEditorViewModel.RightPlate.ShowMicroplateView;
            if (ShowFlowCellSelection)
            {
                return stateOk && !SelectedUseFlowCellsViewModel.IsSelectOption && plateAdded;
            }
            else if (ShowChannelsSelection)
            {
                return stateOk && ChannelUses.Exists(x => x.IsUsed) && plateAdded;
            }
            else
            {
                return false;
            }
        }

        private void OpenEditConcentrationUnits()
        {
            // Reloads the editor from the model first, so edits that were never applied do not
            // reappear when the editor is shown.
            EditConcentrationUnitsViewModel.UpdateViewModel();
            IsEditConcentrationUnitsActive = true;
        }

        public void UpdateUserControls()
        {
            // Uses the null-conditional call, so nothing happens while the command field is unset.
            _sendToInstrumentCommand?.RaiseCanExecuteChanged();
        }

        public void UpdatedChannelSelection()
        {
            // A single channel checkbox changed, so the "check all" state is raised again for the
            // view to refresh.
            RaisePropertyChanged(() => DoCheckAllChannels);
        }

        private void SendToInstrument()
        {
            // The values are read before any dialog appears. Without flow-cell selection, the
            // fixed defaults are use cells 1 and 2 and reference cell 1.
            var rate = this.SelectedDataCollectionRate.Rate;
            var flowCells =
                !this.ShowFlowCellSelection
                    ? new List<int> { 1, 2 }
                    : this.SelectedUseFlowCellsViewModel.FlowCells;
            var referenceFlowCells =
                !this.ShowFlowCellSelection
                    ? new List<int> { 1 }
                    : this.SelectedReferenceFlowCellsViewModel.FlowCells;

            // The run-name dialog, the resource check and the chip validation run in this order.
            // Any of them failing returns before the method model is changed.
            if (this.AskUserForRunName() == false)
            {
                return;
            }

            if (this._assayManager.CheckAvailableResourcesOk() == false)
            {
                return;
            }

            if (this._controlSoftware.ValidateCurrentChipIsOk(false) == false)
            {
                return;
            }

            var instrumentActivityParameters = _instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();

            // The selections are stored in the method before MDL generation, so the generated MDL
            // reflects them.
            _method.DataCollectionRate = rate;
            _method.UseFlowCells = flowCells;
            _method.ReferenceFlowCells = referenceFlowCells;


            //Generate method mdl
            var mdlGenerator = new InteractiveRunMdlGeneration(_instrumentConfiguration.MethodBuilderInstrumentConfiguration.InteractiveRunMdlGenerator);
            var mdl = mdlGenerator.GenerateMdl(_method);

            // One hotel tray is built per tray the instrument can hold at one time.
            int numberOfTrays = _instrumentConfiguration.SystemConfiguration.Capabilities.HotelCapabilities.MaxTraysInInstrumentAtOneTime;

            var hotelTrays = new List<PositioningTray>();
            var plateRack1 = _localTrays.First().RackAtPosition[1].RackDefinition;
            var plateRack2 = _localTrays.First().RackAtPosition[2].RackDefinition;
            // The plate definitions are rebuilt from scratch, two per tray in the order rack 1
            // then rack 2. With three trays there are six entries: rack1, rack2, rack1, rack2,
            // rack1, rack2.
            _method.PositioningSettings.PlateDefinitions.Clear();

            for (var trayNumber = 1; trayNumber <= numberOfTrays; trayNumber++)
            {
                hotelTrays.Add(new PositioningTray(new List<Rack>
                {
                    new Rack(plateRack1),
                    new Rack(plateRack2),
                }));
                _method.PositioningSettings.PlateDefinitions.Add(new PlateDefinition() { PlateType = plateRack1.Name });
                _method.PositioningSettings.PlateDefinitions.Add(new PlateDefinition() { PlateType = plateRack2.Name });
            }

            // Plate names are adjusted only after the whole list has been filled.
            _instrumentConfiguration.MethodBuilderInstrumentConfiguration.PlateHelper.FixPlateNames(_method.PositioningSettings.PlateDefinitions);
            _method.Hotel = new Platform20.Common.Positioning.Hotel(hotelTrays);

            // Insert buffer position into mdl language:
            instrumentActivityParameters.MdlMethod = InteractiveRunMdlGeneration.UpdateMdlBufferPosition(mdl, Convert(BufferSelectorViewModel.SelectedBuffer), ShowBottleSelection);
            instrumentActivityParameters.MethodModel = _method;
            // The request is completed with its id and an empty tray list; the trays travel in the
            // method's hotel instead.
            var result = _controlSoftware.CompleteMethodRunWithUserInput(_instrumentActivityListItem.RequestId, new List<IRackTray>());
            if (result.Result == InstrumentActivityRequestResult.ResultType.Success)
            {
                // Nothing to do here anymore. Instrument activity queue should do all the work...
            }

            //Disable the button
            _sendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Any value not listed falls back to buffer A.
        /// </summary>
        private BufferPosition Convert(BufferSelection bufferSelection)
        {
            switch (bufferSelection)
            {
                case BufferSelection.A: return BufferPosition.A;
                case BufferSelection.B: return BufferPosition.B;
                case BufferSelection.C: return BufferPosition.C;
                case BufferSelection.D: return BufferPosition.D;
                default: return BufferPosition.A;
            }
        }

        public bool DoCheckAllChannels
        {
            // True only when no channel is unchecked, which includes the case of an empty channel
            // list. Reading it also asks the send command to re-check.
            get
            {
                _sendToInstrumentCommand.RaiseCanExecuteChanged();
                return !ChannelUses.Exists(x => x.IsUsed == false);
            }
            set
            {
                // Sets every channel to the same value, then raises once for the header checkbox
                // and once for the send command.
                foreach (var usedChannelViewModel in ChannelUses)
                {
                    usedChannelViewModel.IsUsed = value;
                }
                RaisePropertyChanged(() => DoCheckAllChannels);
                _sendToInstrumentCommand.RaiseCanExecuteChanged();
            }
        }

        private UsedChannelViewModel CreateUsedChannelViewModel(int channel)
        {
            // Passes this view model as the callback, so the channel can report changes back
            // through UpdatedChannelSelection.
            return new UsedChannelViewModel(channel, _method, this);
        }

        /// <summary>
        /// Asks the user for the run name and stores it in the instrument activity parameters.
        /// </summary>
        /// <returns>False if the user cancelled the dialog.</returns>
        private bool AskUserForRunName()
        {
            // Suggests a run name from the activity parameters. A folder and description are
            // carried into the dialog only when the parameters hold a non-empty folder id.
            var instrumentActionContext = _instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();

            // Select presented run name:
            var runNameForDialog = InstrumentActivityContext.RunNameForDialog(instrumentActionContext, _assayManager.GetSecurityHandlerConnectionString());
            var run = new Run
            {
                Name = runNameForDialog,
                Folder = instrumentActionContext.FolderId != Guid.Empty ? new Folder { FolderId = instrumentActionContext.FolderId } : null,
                Description = instrumentActionContext.FolderId != Guid.Empty ? instrumentActionContext.Description : null,
            };

            // The service is opened only for the dialog and is disposed when the block ends.
            using (var controlService = new ControlService(_assayManager.GetSecurityHandlerConnectionString()))
            {
                // Ask user for run name:
                var okResult = _assayManager.SaveRunDialog(run, controlService, _controlSoftware.ServiceMode != ServiceModeLevel.None);
                if (okResult == false)
                {
                    return false; //No run name was set
                }

                // Save the new run name
                instrumentActionContext.RunName = run.Name;
                instrumentActionContext.Description = run.Description;
                if (run.Folder != null)
                {
                    instrumentActionContext.FolderId = run.Folder.FolderId;
                }
                _sendToInstrumentCommand.RaiseCanExecuteChanged();
            }
            return true;
        }

        private void OnFlowCellsSelected()
        {
            // The first option is always an empty list, which displays as "None". The possible
            // reference selections of the chosen flow path follow it, and the placeholder adds
            // nothing more. For example, a path with reference choices {1} and {3} gives None,
            // "1", "3". The selection is reset to None each time.
            var emptyList = new List<List<int>>
            {
                new List<int>()
            };
            var scs =
                !SelectedUseFlowCellsViewModel.IsSelectOption
                    ? SelectedUseFlowCellsViewModel.FlowPath.PossibleReferenceFlowCellsSelections.ToList()
                    : Enumerable.Empty<IReadOnlyCollection<int>>();
            ReferenceFlowCellsViewModels = emptyList
                .Concat(scs)
                .Select(s => new ReferenceFlowCellsViewModel(s.ToList()))
                .ToList();
            SelectedReferenceFlowCellsViewModel = ReferenceFlowCellsViewModels.First();
            _sendToInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Maps the buffer option count to a configuration, for example Ab to AB. Any value not
        /// listed gives A.
        /// </summary>
        private static BufferSelectionConfiguration Convert(BufferSelectorOption bufferSelectorOption)
        {
            switch (bufferSelectorOption)
            {
                case BufferSelectorOption.A: return BufferSelectionConfiguration.A;
                case BufferSelectorOption.Ab: return BufferSelectionConfiguration.AB;
                case BufferSelectorOption.Abc: return BufferSelectionConfiguration.ABC;
                case BufferSelectorOption.Abcd: return BufferSelectionConfiguration.ABCD;
                default: return BufferSelectionConfiguration.A;
            }
        }

        /// <summary>
        /// Called by the buffer selector on every set. The predictor and the queued request are
        /// updated only when the position actually changes, but queued run times are recalculated
        /// on every call.
        /// </summary>
        public void SelectedBufferChanged()
        {
            if (_instrumentActivityListItem.BufferPosition != Convert(BufferSelectorViewModel.SelectedBuffer))
            {
                _interactiveRunRuntimePredictor.UseBufferPosition = Convert(BufferSelectorViewModel.SelectedBuffer);
                _instrumentActivityListItem.BufferPosition = Convert(BufferSelectorViewModel.SelectedBuffer);
            }
            _controlSoftware.UpdateAllQueuedRunTimes();
        }

        public void ConcentrationUnitsEditingApply()
        {
            // Writes the editor's choices into the model before the unit text is refreshed, so the
            // text reads the updated settings.
            EditConcentrationUnitsViewModel.UpdateModel();
            RaisePropertyChanged(() => CurrentUnitText);
        }

        public void ConcentrationUnitsEditingClose()
        {
            this.IsEditConcentrationUnitsActive = false;
        }
    }
}
