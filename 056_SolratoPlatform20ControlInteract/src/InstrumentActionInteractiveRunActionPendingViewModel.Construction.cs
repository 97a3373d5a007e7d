/*
 * Builds the pending interactive run view model from the queued activity. It takes the method
 * model from the queue manager, creates its hotel from the configured rack definitions, and makes
 * local positioning trays with new racks of the same definitions. It then fills the user's choices
 * from the system capabilities and the instrument: data collection rates, concentration units,
 * channels or flow cells, buffer selector, and the editor of the first tray. The send command runs
 * SendToInstrument and is enabled through IsOkToStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    /// <summary>
    /// Construction of the pending interactive run panel (the constructor was not shipped): the
    /// method queued by the interactive run handler gets the default hotel, and the rate, flow
    /// cell, channel, buffer, unit and tray choices are built from the connected configuration,
    /// in the way the interactive run model and its hotel position view build them.
    /// </summary>
    public partial class InstrumentActionInteractiveRunActionPendingViewModel
    {
        public InstrumentActionInteractiveRunActionPendingViewModel(IControlSoftware controlSoftware, AssayManager assayManager,
            IInstrumentActivityQueuedRequest instrumentActivityListItem, MethodBuilderConfiguration instrumentConfiguration,
            IEnumerable<InstrumentFlowPath> availableFlowPaths, IDialogService dialogService)
        {
            _controlSoftware = controlSoftware;
            _assayManager = assayManager;
            _instrumentActivityListItem = instrumentActivityListItem;
            _instrumentConfiguration = instrumentConfiguration;
            // The cast requires the queued run's model to be a Method; any other model type throws
            // InvalidCastException here.
            _method = (Method)instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun().MethodModel;
            var rackDefinitions = instrumentConfiguration.SystemConfiguration.RackConfiguration.RackDefinitions;
            // CreateHotel must run before _localTrays is built, because that step reads
            // _method.Hotel.Trays.
            _method.CreateHotel(rackDefinitions);
            // Each local tray gets new Rack objects built from the hotel racks' definitions, not
            // the hotel's own rack instances; tray and rack order follow the hotel.
            _localTrays = _method.Hotel.Trays.Select(tray => new PositioningTray(new List<Rack>(tray.Select(rack => new Rack(rack.RackDefinition))))).ToList();
            _interactiveRunRuntimePredictor = new InteractiveRunRuntimePredictor(instrumentActivityListItem.BufferPosition);
            _sendToInstrumentCommand = new DelegateCommand(SendToInstrument, IsOkToStart);
            OpenEditConcentrationUnitsCommand = new DelegateCommand(OpenEditConcentrationUnits);

            ConcentrationUnitTypes = Enum.GetValues(typeof(ConcentrationUnit)).Cast<ConcentrationUnit>().Select(u => new ConcentrationUnitTypeViewModel(u)).ToList();
            // The edit view model receives the unit list built on the line above, so that list
            // must exist first.
            EditConcentrationUnitsViewModel = new EditConcentrationUnitsViewModel(CreateCommandTypeWithConcentrationList(), ConcentrationUnitTypes, false, false, this);

            var capabilities = instrumentConfiguration.SystemConfiguration.Capabilities;
            DataCollectionRates = capabilities.DataCollectionRates.Select(r => new DataCollectionRateViewModel(r)).ToList();
            // Falls back to the first offered rate when the method's rate is not among the
            // capabilities; with no rates at all it is null.
            SelectedDataCollectionRate = DataCollectionRates.FirstOrDefault(r => r.Rate == _method.DataCollectionRate) ?? DataCollectionRates.FirstOrDefault();

            // A null availableFlowPaths is treated as empty. In that case flow cell selection is
            // hidden and channel selection is shown.
            var flowPaths = availableFlowPaths?.ToList() ?? new List<InstrumentFlowPath>();
            ShowFlowCellSelection = flowPaths.Any();
            ShowChannelsSelection = !ShowFlowCellSelection;
            // Creates one view model per channel number from 1 to MaxChannels; for example,
            // MaxChannels 4 gives channels 1 to 4, and 0 gives none.
            ChannelUses = Enumerable.Range(1, controlSoftware.Instrument.MaxChannels).Select(CreateUsedChannelViewModel).ToList();
            CheckAllChannelViewModel = new CheckAllChannelViewModel(ChannelUses);
            // The first entry is a FlowCellsViewModel without a flow path, followed by one per
            // available path. Because it is always present, First cannot fail and it is the
            // default selection.
            UseFlowCellsViewModels = new[] { new FlowCellsViewModel() }.Concat(flowPaths.Select(p => new FlowCellsViewModel(p))).ToList();
            SelectedUseFlowCellsViewModel = UseFlowCellsViewModels.First();

            // Bottle selection is shown for every selector option except None; the buffer selector
            // view model is built in both cases.
            ShowBottleSelection = controlSoftware.Buffer.SelectorOption != BufferSelectorOption.None;
            BufferSelectorViewModel = new InteractiveRunBufferSelectorViewModel(Convert(controlSoftware.Buffer.SelectorOption), Convert(instrumentActivityListItem.BufferPosition), this);

            var positioningHandler = new PositioningHandler(_method, dialogService, new InteractiveRunPositioner(capabilities.Needles), capabilities.Needles,
                instrumentConfiguration.MethodBuilderInstrumentConfiguration.VolumeCalculator, instrumentConfiguration.MethodBuilderInstrumentConfiguration.MethodBuilderSeriesFinder);
            var plateFactory = new PlateViewModelFactory(
                new MethodVialMetadataRetriever(new NullControlsHandler(false), new MethodBuilderWellColorProvider(), false),
                NoDragDropCallback.Instance, capabilities.Needles, new SelectionHandler<HotelPosition>(), VialStateExclusion.IncludeAllStates, ExtraPlateOperations.None);
            // Only Sample rack definitions are offered. The tray capabilities argument is null
            // when the hotel capabilities list no trays.
            var hotelTraysViewModel = new HotelTraysViewModel(_method, _localTrays, rackDefinitions.AvailableRackDefinitions(Platform20.Common.Positioning.RackPositions.RackType.Sample), positioningHandler,
                dialogService, plateFactory, capabilities.HotelCapabilities.TrayCapabilities.FirstOrDefault());
            // The tray editor is tray index 0, and its property changes are observed from here on.
            TrayEditorViewModel = hotelTraysViewModel.GetTrayViewModel(0);
            TrayEditorViewModel.PropertyChanged += TrayEditorViewModel_PropertyChanged;
        }
    }
}
