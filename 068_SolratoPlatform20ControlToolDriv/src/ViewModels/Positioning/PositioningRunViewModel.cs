/*
 * Drives the positioning page for one tool run, in which all of the method's wells must sit on a
 * single tray. InitializePage checks that rule, picks a default tray and moves every position row
 * onto it. It then builds tray and plate view models and reports the chosen tray to the control
 * software. Changing SelectedTrayName later repeats that rewrite-and-rebuild path and keeps the
 * microplate types already chosen. As the positioning callback, it refreshes plates, assigns
 * stable reagent colours and vets microplate changes by used positions and volumes. It also
 * renders the plate tables for printing and unhooks its service-mode subscription on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Common.Dialogs;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Positioning;
using Solrato.Platform20.Control.ToolDriverPresentation.Views;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    public class PositioningRunViewModel : PageBaseViewModel, IPrintable, IToolPositioningCallback
    {
        private readonly IEnumerable<RackDefinition> _rackTypes;
        private string _selectedTrayName;
        private readonly IDialogService _dialogService;
        private bool _disposed;

        //this dict is to keep same color for same reagent. 
        private readonly Dictionary<String, WellColor> _colors = new Dictionary<string, WellColor>();

        public DelegateCommand ShowMdlCommand { get; }

        /// <summary>
        /// Casts the base model; it yields null if the base holds a different page type.
        /// </summary>
        public ToolDriver.Models.PositioningPage Model
        {
            get { return base.Model as ToolDriver.Models.PositioningPage; }
            set { base.Model = value; }
        }

        public List<PlateTableViewModel> Plates { get; set; }
        public List<TrayViewModel> Trays { get; set; }

        public List<string> AvailableTrayNames { get; private set; }

        /// <summary>
        /// Changing the tray moves every position row to the new tray index and replaces the tray
        /// view model. The rack types picked on both plates of the old tray are carried over.
        /// </summary>
        public string SelectedTrayName
        {
            get { return _selectedTrayName; }
            set
            {
                if (_selectedTrayName == value)
                    return;

                _selectedTrayName = value;

                // Before InitializePage has built the trays, only the name is stored.
                if (Trays == null) return;

                // The list index is the zero-based tray index, so "Lower" gives 1.
                var index = AvailableTrayNames.IndexOf(SelectedTrayName);

                ChangeTrayIndexForAllWellPositions(index);

                // The old tray's two plate selections are read before Trays is replaced.
                var previouslySelectedMicroplateTypes = new List<RackDefinition>
                {
                  Trays[0].Plates[0].SelectedMicroplateType,
                  Trays[0].Plates[1].SelectedMicroplateType
                };

                Trays = new List<TrayViewModel> {new TrayViewModel(Model, PlateFactory, index, _rackTypes, this, previouslySelectedMicroplateTypes)};

                UpdateUsedTrayPosition(index);
            }
        }

        /// <summary>
        /// Each read builds a new factory tied to the current MDL method and its needles.
        /// </summary>
        private IPlateViewModelFactory PlateFactory
        {
            get
            {
                return new ToolsPlateFactory(new ToolsPlateCallback(Model.MdlMethod,this), 
                                             new ToolsVialMetadataRetriever(Model.MdlMethod),
                                             Model.MdlMethod.Needles);
            }
        }

        public bool IsServiceMode
        {
            get { return _controlSoftware.ServiceMode == ServiceModeLevel.Service || _controlSoftware.ServiceMode == ServiceModeLevel.Internal; }
        }

        public bool HasMultipleTrays
        {
            get { return _controlSoftware.Hotel.MaxTrays > 1; }
        }
        public bool IsSingleChannel
        {
            get
            {
                // This is false when the control software or instrument is missing, because null
                // is not equal to 1.
                return _controlSoftware?.Instrument?.MaxChannels == 1;
            }
        }
        public PositioningRunViewModel(ToolDriver.Models.PositioningPage model, IEnumerable<RackDefinition> rackTypes, IControlSoftware controlSoftware,
                                       IDialogService dialogService) : base(model, controlSoftware)
        {
            _controlSoftware.ServiceModeChanged += ServiceModeChanged;
            _rackTypes = rackTypes;
            _dialogService = dialogService;
            ShowMdlCommand = new DelegateCommand(ShowMdlCode);
            // Tray position 1 serves as the default until InitializePage works out the real one.
            Model.TrayPosition = 1;
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
           RaisePropertyChanged(() => IsServiceMode);
        }

        public override void InitializePage()
        {
            // MakeSureOnlyOneTrayIsUsed runs before anything else, so a method spread over several
            // trays throws before any state changes.
            base.InitializePage();
            MakeSureOnlyOneTrayIsUsed();

            if (_controlSoftware.Hotel.LargeHotel)
            {
                AvailableTrayNames = new List<string>
                {
                    "Shelf 1",
                    "Shelf 2",
                    "Shelf 3",
                    "Shelf 4",
                    "Shelf 5",
                    "Shelf 6"
                };
            }
            else if (_controlSoftware.Hotel.MaxTrays == 1)
            {
                AvailableTrayNames = new List<string>{"Upper"};
            }
            else
            {
                AvailableTrayNames = new List<string> {"Upper", "Lower"};
            }

            // The finder returns a 1-based position, so subtracting 1 gives the list index; for
            // example, 2 maps to "Lower" or "Shelf 2".
            var index = new DefaultTrayPositionFinder(_controlSoftware.FindUsedTrayPositions(Model.RequestId),_controlSoftware.Hotel.MaxTrays).FindSingleDefaultPosition() - 1;
            // The field is written directly, which bypasses the setter's rebuild, and the change
            // is announced by hand further down.
            _selectedTrayName = AvailableTrayNames[index];

            ChangeTrayIndexForAllWellPositions(index);

            // There is no previous selection here, so both plates start without a preselected
            // microplate type.
            Trays = new List<TrayViewModel>{new TrayViewModel(Model, PlateFactory, index, _rackTypes, this)};

            UpdateUsedTrayPosition(index);

            RaisePropertyChanged(() => SelectedTrayName);

            UpdateBufferRuntimeEstimates();
        }

        /// <summary>
        /// The MDL is generated with the buffer selector option as an int and shown in a modal
        /// dialog.
        /// </summary>
        private void ShowMdlCode()
        {
            _dialogService.ShowModalDialog(new ShowMdlDialogViewModel("Show MDL", Model.MdlMethod.GenerateMethod((int)_controlSoftware.Buffer.SelectorOption)));
        }

        /// <summary>
        /// Order matters here. The model and control software get the 1-based position first, then
        /// plates are rebuilt and Trays announced. Finally the MDL is regenerated and pre-run, so
        /// the control software learns the trays the method actually defines.
        /// </summary>
        private void UpdateUsedTrayPosition(int useTrayIndex)
        {
            var trayPosition = useTrayIndex + 1;

            Model.TrayPosition = trayPosition;

            _controlSoftware.UpdateTrayPositionUsedFromTool(Model.RequestId, trayPosition);

            InitializePlates(useTrayIndex);

            RaisePropertyChanged(() => Trays);

            var mdl = Model.MdlMethod.GenerateMethod((int)_controlSoftware.Buffer.SelectorOption);

            var mdlMethodData = _controlSoftware.PreRunMethod(mdl);
            _controlSoftware.UpdateTrayPositioning(Model.RequestId, mdlMethodData.DefinedTrays);
        }

        public void InitializeCurrentPlates()
        {
            var index = AvailableTrayNames.IndexOf(SelectedTrayName);
            InitializePlates(index);
        }

        /// <summary>
        /// Only the tray part of each position is rewritten; rack index and well position stay as
        /// they are.
        /// </summary>
        private void ChangeTrayIndexForAllWellPositions(int trayIndex)
        {
            foreach (var row in Model.MdlMethod.SubMethods.SelectMany(subMethod => subMethod.PositionRows))
            {
                row.Position = new HotelPosition(trayIndex, row.Position.RackIndex, row.Position.Position);
            }
        }

        /// <summary>
        /// A plate table is added only for a rack that has at least one position row, so Plates may
        /// hold zero, one or two entries.
        /// </summary>
        public void InitializePlates(int usedTrayIndex)
        {
            Plates = new List<PlateTableViewModel>();

            if (Model.MdlMethod.AllPositionRows().Any(r => r.Position.RackIndex == 0))
            {
                Plates.Add(new PlateTableViewModel(Model.MdlMethod,
                    usedTrayIndex,
                    0,
                    Model.MdlMethod.Rack1,
                    Trays, 
                    IsSingleChannel
                    ));
            }

            if (Model.MdlMethod.AllPositionRows().Any(r => r.Position.RackIndex == 1))
            {
                Plates.Add(new PlateTableViewModel(Model.MdlMethod,
                    usedTrayIndex,
                    1,
                    Model.MdlMethod.Rack2,
                    Trays,
                    IsSingleChannel
                    ));
            }

           

            RaisePropertyChanged(() => Plates);
        }

        /// <summary>
        /// Distinct tray indices across all rows: rows on trays 0 and 1 give two and throw, and a
        /// method with no rows passes.
        /// </summary>
        private void MakeSureOnlyOneTrayIsUsed()
        {
            var usedTrays = Model.MdlMethod.AllPositionRows().Select(r => r.Position.TrayIndex).Distinct().ToArray();

            if (usedTrays.Length > 1)
            {
                throw new InvalidOperationException(FormattableString.Invariant($"More than one tray used in tool, tray: {String.Join(",", usedTrays)}"));
            }
        }

        /// <summary>
        /// Colours are handed out in first-seen order. The first new content gets index 0, the next
        /// gets 1, and repeats reuse their stored colour.
        /// </summary>
        public WellColor ColorForContent(string content)
        {
            if (!_colors.ContainsKey(content))
            {
                _colors[content] = WellColors.WellColorByIndex(_colors.Count);
            }

            return _colors[content];
        }

        /// <summary>
        /// Only plates with a microplate are refreshed; the tables are then rebuilt for the
        /// currently selected tray.
        /// </summary>
        public void PositioningChanged()
        {
            foreach (var plate in Trays.SelectMany(tray => tray.Plates).Where(x => x.Microplate != null))
            {
                plate.Refresh();
            }
            InitializeCurrentPlates();
        }

        /// <summary>
        /// Returns whether the rack at rackPosition may switch to newRackDefinition. The change is
        /// allowed if the rack has no used wells, or if the definition file name is the same apart
        /// from case. Otherwise every used well must be a positioning-defining vial of the new
        /// rack, and its volumes must fit.
        /// </summary>
        public bool CheckMicroplateChange(RackDefinition oldRackDefinition, RackDefinition newRackDefinition, RackPosition rackPosition)
        {
            if (oldRackDefinition == null) throw new ArgumentNullException(nameof(oldRackDefinition));
            if (newRackDefinition == null) throw new ArgumentNullException(nameof(newRackDefinition));

            var usedPositionsOnRack = Model.MdlMethod.AllPositionRows()
                .Where(row => row.Position.GetRackPosition() == rackPosition)
                .Select(row => row.Position.Position)
                .ToList();

            if (usedPositionsOnRack.Count == 0)
            {
                return true;
            }

            if (StringComparer.OrdinalIgnoreCase.Equals(oldRackDefinition.FileNameWithoutExtension, newRackDefinition.FileNameWithoutExtension))
            {
                return true;
            }
            
            var definingPositions = new Rack(newRackDefinition).PositioningDefiningVials.Select(v => v.Position).ToList();
            // For example, used wells 1 and 3 pass only if both appear among the new rack's
            // defining vial positions.
            if (!usedPositionsOnRack.All(definingPositions.Contains))
            {
                return false;
            }

            return NewRackCanHouseAllCurrentVolumes(newRackDefinition, rackPosition);
          
        }

        /// <summary>
        /// Volumes are summed per full hotel position and each sum is checked against the matching
        /// vial. For example, rows of 100 and 50 at one well need 150; a vial with MinVolume 20 and
        /// MaxVolume 150 fails, because 20 + 150 = 170.
        /// </summary>
        private bool NewRackCanHouseAllCurrentVolumes(RackDefinition newRackDefinition, RackPosition rackPosition)
        {
            var previousVolumesPerVial = Model.MdlMethod.AllPositionRows()
                .Where(row => row.Position.GetRackPosition() == rackPosition)
                .GroupBy(row => row.Position, row => row)
                .Select(g => (g.Key, g.Sum(row => row.Volume)))
                .ToList();

            HotelPosition vialPosition;
            int volumeToAdd;
            var rack = new Rack(newRackDefinition);
            Vial newVial;
            foreach (var (key, value) in previousVolumesPerVial)
            {
                vialPosition = key;
                volumeToAdd = value;
                // Vials are looked up by the well position's string form, and a well with no
                // matching vial rejects the change.
                if (!rack.TryGetVial(vialPosition.Position.ToString(), out newVial))
                {
                    return false;
                }

                if (newVial.MaxVolume < newVial.MinVolume + volumeToAdd)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Printing needs no render pass beforehand.
        /// </summary>
        public bool IsRenderBeforePrintNeeded => false;
     
        public Block ToFlowDocumentBlock()
        {
            var section = PrintFactory.NewSection;

            section.Blocks.Add(GetPlateTables());

            // When no picture block is produced, the section holds only the plate tables.
            var picture = PrintFactory.GetPictureBlock<HotelEditorView>(new Thickness(274, 60, 274, 60));

            if (picture == null) return section;

            var pictureSection = PrintFactory.NewSection;

            var paragraph = PrintFactory.GetNewParagraph();
            pictureSection.Blocks.Add(paragraph);

            pictureSection.Blocks.Add(picture);

            section.Blocks.Add(pictureSection);

            return section;
        }

        /// <summary>
        /// Builds one section per plate. Each holds a floating table with a bold, underlined
        /// plate-name row, a header and one row per position.
        /// </summary>
        private Block GetPlateTables()
        {
            Section section = PrintFactory.NewSection;

            foreach (var plateTableViewModel in Plates)
            {
                var newSection = PrintFactory.NewSection;

                var table = PrintFactory.NewEmptyTable;
                var rowGroup = new TableRowGroup();

                // The widest row sets the channel column count; with no rows it is 0.
                int maxNumberOfChannels = plateTableViewModel.RowsViewModel.Rows.Aggregate(0,(a, r) => Math.Max(a, r.NumberOfChannels ));
                var plateNameParagraph = PrintFactory.GetNewParagraph();
                plateNameParagraph.FontWeight = FontWeights.Bold;
                plateNameParagraph.TextDecorations = TextDecorations.Underline;
                plateNameParagraph.Inlines.Add(plateTableViewModel.PlateName);

                var plateNameRow = new TableRow();
                // The name cell spans the Position and Volume columns plus one per channel, so 8
                // channels give a span of 10.
                var plateNameCell = new TableCell(plateNameParagraph){Padding = new Thickness(0, 0, 0, 0), ColumnSpan = 2 + maxNumberOfChannels};
                plateNameRow.Cells.Add(plateNameCell);

                rowGroup.Rows.Add(plateNameRow);

                var headerRow = new TableRow { Background = ResourceFinder.GetBrush("TableHeaderBackground") };
                headerRow.Cells.Add(PrintFactory.GetNewCell("Position"));
                headerRow.Cells.Add(PrintFactory.GetNewCell("Volume (µl)"));
                foreach (int i in Enumerable.Range(1,maxNumberOfChannels))
                {
                    headerRow.Cells.Add(PrintFactory.GetNewCell(FormattableString.Invariant($"Channel {i}")));
                }
                rowGroup.Rows.Add(headerRow);
                
                foreach (var item in plateTableViewModel.RowsViewModel.Rows)
                {
                    var newRow = new TableRow();
               
                    newRow.Cells.Add(PrintFactory.GetNewCell(item.Position.ToString()));
                    newRow.Cells.Add(PrintFactory.GetNewCell(item.Volume));
                    newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel1));
                    // Channel 1 is always written; channels 2 to 8 are added only when the widest
                    // row has 8 channels.
                    if (maxNumberOfChannels == 8)
                    {
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel2));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel3));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel4));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel5));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel6));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel7));
                        newRow.Cells.Add(PrintFactory.GetNewCell(item.Channel8));
                    }
                 
                    rowGroup.Rows.Add(newRow);
                }

                table.RowGroups.Add(rowGroup);
                var paragraph = PrintFactory.GetNewParagraph();
                paragraph.Inlines.Add(new Floater(table));

                newSection.Blocks.Add(paragraph);
                section.Blocks.Add(newSection);
            }
            return section;
        }

        /// <summary>
        /// The _disposed flag makes repeat calls return early. The service-mode handler is detached
        /// only on an explicit dispose, and the base dispose runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_controlSoftware != null)
                {
                    _controlSoftware.ServiceModeChanged -= ServiceModeChanged;
                    _controlSoftware = null;
                }
            }

            _disposed = true;
            base.Dispose(disposing);
        }

    }
}
