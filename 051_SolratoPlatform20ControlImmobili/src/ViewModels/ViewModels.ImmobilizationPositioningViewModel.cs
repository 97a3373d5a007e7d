/*
 * Backs a positioning screen for an immobilization method. It builds plate tables, a bottle list
 * and two hotel tray editors from the method model: one editor is interactive, the other is a
 * print copy with null positioning and selection handlers. When the positioning handler reports an
 * update, plates, bottles and the volume summary are rebuilt and bound properties are
 * re-announced. Hotel selection or pinning changes only recompute which plates are shown.
 * CreateBottles reads state from three places: the estimates stored by UpdateEstimations, the
 * active configuration and the method. ToFlowDocumentBlock renders either the tray layout or the
 * solution summary for printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.Immobilization.Business;
using Solrato.Platform20.Control.Immobilization.Models;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout;
using BottleViewModel = Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout.BottleViewModel;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    public class ImmobilizationPositioningViewModel : ValidationBase, IPrintable
    {
        private bool _disposed;
        /// <summary>
        /// Starts at -1 in the constructor. CreateBottles lists a water bottle only once
        /// UpdateEstimations has stored a non-negative value here.
        /// </summary>
        private int _waterBottleVolume;
        /// <summary>
        /// Stays 0 until UpdateEstimations runs. While it is not positive, the buffer bottle is
        /// listed with no solution and volume 0.
        /// </summary>
        private int _estimatedBufferConsumption;
        private readonly IPositioningHandler _positioningHandler;
        private readonly IDialogService _dialogService;
        private readonly bool _isGxPpublished;
        /// <summary>
        /// Rebuilt on every positioning update; SelectedPlates is always drawn from this list.
        /// </summary>
        private List<PlateTableViewModelBase> _plates;
        private bool _isPlateNameError;
        private ShowMode _showMode;
        private readonly ActiveConfigurations _activeConfigurations;
        private readonly IWellColorProvider _wellColorProvider;
        private MethodBuilderMethod _methodBuilderMethod;

        public ImmobilizationMethodModel Model { get; set; }
        public NewPositioningSettingsViewModel PositioningSettingsViewModel { get; set; }
        public List<PlateTableViewModelBase> SelectedPlates { get; private set; }
        public BottlesViewModel Bottles { get; }
        public HotelEditorViewModel HotelViewModel { get; }
        /// <summary>
        /// A second editor over the same method that never repositions or changes selection. It is
        /// refreshed and read only when printing.
        /// </summary>
        private HotelEditorViewModel HotelPrintViewModel { get; }

        public void CreatePlates(MethodBuilderMethod methodBuilderMethod, IWellColorProvider wellColorProvider)
        {
            // Needle capabilities come from the first included configuration, so First() throws if
            // no configuration is included.
            var repositioner = new ImmobilizationRepositioner(Model.Method, new SolutionBottle(Model.Method, _isGxPpublished), _positioningHandler, methodBuilderMethod.ActiveConfigurations.Included.First().SystemConfiguration.Capabilities.Needles, _isGxPpublished, _dialogService);
            _plates = PlateTableViewModelBase.CreatePlatesWithPositioning(_activeConfigurations, methodBuilderMethod, repositioner, wellColorProvider, !_isGxPpublished, _dialogService);
            // With no selected tray, SelectedPlates is null. Otherwise it holds the plates with at
            // least one row whose name appears in an expanded tray. UpdateSelectedPlates instead
            // also counts pinned trays.
            SelectedPlates = HotelViewModel.SelectedTray == null ? null : _plates.Where(p => p.RowCount > 0 && HotelViewModel.Trays.Where(t => t.IsExpanded).SelectMany(t => t.Plates.Select(m => m.PlateName)).Contains(p.PlateName)).ToList();

        }

        public ListSortDirection SelectedPlateLayoutGridSortOrder
        {
            get { return Model.Method.PositionSortOrder; }
            set
            {
                // Returning on an unchanged value avoids a redundant notification and a re-sort of
                // every plate.
                if (value == Model.Method.PositionSortOrder) return;

                Model.Method.PositionSortOrder = value;
                RaisePropertyChanged(() => SelectedPlateLayoutGridSortOrder);
                // Reorders rows in every plate of _plates, including plates not currently
                // selected.
                UpdateGridSortOrder(Model.Method.PositionSortOrder);
            }
        }

        public TotalVolumeGridSortOrder SelectedTotalVolumeGridSortOrder
        {
            get
            {
                return SolutionVolumeSummaryViewModel.SortOrder;
            }
            set
            {
                if (value == SolutionVolumeSummaryViewModel.SortOrder)
                    return;

                SolutionVolumeSummaryViewModel.SortOrder = value;
                // The busy cursor is shown before change notification reaches the bindings;
                // nothing in this class hides it again.
                BusyMouseCursor.Show();
                RaisePropertyChanged(() => SelectedTotalVolumeGridSortOrder);
            }
        }

        public bool IsError
        {
            get
            {
                var steps = Model.Method.AllStepsRecursively();

                // Recomputed on each read from three sources: the hotel's global error, any step's
                // positioning error, and any position row with error information in a step's cycle
                // data. HandlePositionUpdated raises this property so bindings re-read it.
                if (Model.Method.Hotel.GlobalPositioningError != null || steps.Any(assayStep => assayStep.PositioningError != null) || steps.SelectMany(s => s.CycleRunCollection.SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList()).SelectMany(d => d.PositionRows)).Any(r => r.ErrorInformation != null)) return true;
                return false;
            }
        }

        public bool IsPlateNameError
        {
            get
            {
                return _isPlateNameError;
            }
            set
            {
                if (_isPlateNameError == value)
                    return;

                _isPlateNameError = value;
                RaisePropertyChanged(() => IsPlateNameError);
            }
        }

        public string ErrorText
        {
            get
            {
                // Priority order: the global hotel error first, then the first step found with a
                // positioning error. Row-level errors have no message here, so the generic text is
                // returned when only they exist.
                if (Model.Method.Hotel.GlobalPositioningError != null)
                    return Model.Method.Hotel.GlobalPositioningError.ErrorMessage;

                foreach (var step in Model.Method.AllStepsRecursively().Where(assayStep => assayStep.PositioningError != null))
                {
                    return step.PositioningError.ErrorMessage;
                }
                return "Failed to position all solutions";
            }
        }

        private void UpdateGridSortOrder(ListSortDirection positionSortOrder)
        {
            foreach (var plate in _plates)
            {
                plate.UpdateGridRowOrder(positionSortOrder);
            }
        }

        public EstimatedRuntimeViewModel EstimatedRuntimeViewModel { get; } = new EstimatedRuntimeViewModel();

        /// <summary>
        /// The order below matters. The hotel editors must have their trays populated and selected
        /// before CreatePlates, which reads SelectedTray and tray expansion state.
        /// </summary>
        public ImmobilizationPositioningViewModel(ImmobilizationMethodModel model, NewPositioningSettingsViewModel positioningSettingsViewModel, ActiveConfigurations activeConfigurations, List<RackDefinition> availableRackDefinitions, IPlateViewModelFactory plateFactory, IPlateViewModelFactory printPlateFactory, IWellColorProvider wellColorProvider, IPositioningHandler positioningHandler, IDialogService dialogService, bool isGxPpublished, bool isGxPmode, MethodBuilderMethod methodBuilderMethod)
        {
            // A null model leaves the instance mostly unset, with no listeners attached;
            // RemoveEventListeners guards against this case.
            if (model == null)
                return;
            Model = model;
            _positioningHandler = positioningHandler;
            _dialogService = dialogService;
            _isGxPpublished = isGxPpublished;
            _waterBottleVolume = -1;
            PositioningSettingsViewModel = positioningSettingsViewModel;
            _activeConfigurations = activeConfigurations;
            // Throws when wellColorProvider is null, after some fields have already been assigned.
            _wellColorProvider = wellColorProvider ?? throw new ArgumentNullException(nameof(wellColorProvider));
            HotelViewModel = new HotelEditorViewModel(model.Method, availableRackDefinitions, plateFactory, positioningHandler, dialogService, methodBuilderMethod.HotelSelectionHandler, activeConfigurations, isGxPpublished, isGxPmode);
            // Trays are filled here so OpenAllTraysOnCreation has trays to iterate.
            HotelViewModel.UpdateTrays();
            HotelPrintViewModel = new HotelEditorViewModel(model.Method, availableRackDefinitions, printPlateFactory, new NullPositioningHandler(), dialogService, NullSelectionHandler<Solrato.Platform20.Common.Positioning.Positions.HotelPosition>.Instance, activeConfigurations, isGxPpublished, isGxPmode);
            HotelPrintViewModel.UpdateTrays();
            _methodBuilderMethod = methodBuilderMethod;
            // Must run before CreatePlates, because the initial SelectedPlates depends on which
            // trays are selected and expanded.
            OpenAllTraysOnCreation();
            CreatePlates(_methodBuilderMethod, _wellColorProvider);
            // At construction no estimates exist yet, so the list has an empty buffer bottle, no
            // water bottle, and a reagent bottle only for the 8-needle family.
            Bottles = new BottlesViewModel(CreateBottles());
            AddEventListeners();
            SolutionVolumeSummaryViewModel = new SolutionVolumeSummaryViewModel(Model.Method);
        }

        private void AddEventListeners()
        {
            _positioningHandler.PositioningUpdated += HandlePositionUpdated;
            HotelViewModel.SelectionChanged += HotelOnSelectionChanged;
            HotelViewModel.PinningChanged += HotelOnPinningChanged;
        }

        private void RemoveEventListeners()
        {
            // Skips unsubscribing when the constructor returned early for a null model, since
            // nothing was subscribed.
            if (_positioningHandler == null || HotelViewModel == null)
                return;
            _positioningHandler.PositioningUpdated -= HandlePositionUpdated;
            HotelViewModel.SelectionChanged -= HotelOnSelectionChanged;
            HotelViewModel.PinningChanged -= HotelOnPinningChanged;
        }

        /// <summary>
        /// Trays are updated before the plates are recreated, so CreatePlates reads the new tray
        /// layout when computing SelectedPlates.
        /// </summary>
        private void HandlePositionUpdated(object sender, EventArgs args)
        {
            HotelViewModel.UpdateTrays();
            CreatePlates(_methodBuilderMethod, _wellColorProvider);
            // Replaces the list inside the existing BottlesViewModel rather than creating a new
            // one, so bindings to Bottles keep their source.
            Bottles.Bottles = CreateBottles();
            UpdateSolutionVolumeSummary();

            RaisePropertyChanged(() => SelectedPlates);
            RaisePropertyChanged(() => Bottles);
            RaisePropertyChanged(() => ErrorText);
            RaisePropertyChanged(() => IsError);
        }

        /// <summary>
        /// Selection and pinning changes share one path; neither rebuilds plates, both only
        /// re-filter _plates.
        /// </summary>
        private void HotelOnSelectionChanged(object sender, EventArgs eventArgs)
        {
            UpdateSelectedPlates();
        }

        private void HotelOnPinningChanged(object sender, EventArgs eventArgs)
        {
            UpdateSelectedPlates();
        }

        private void OpenAllTraysOnCreation()
        {
            foreach (var tray in HotelViewModel.Trays)
            {
                // Applies the same SelectTray sequence, tray by tray, to both the interactive and
                // the print editor.
                HotelViewModel.SelectTray(tray.TrayIndex);
                HotelPrintViewModel.SelectTray(tray.TrayIndex);
            }
        }

        private void UpdateSelectedPlates()
        {
            // Any name occurring more than once counts. For example, names A, B, A group into A
            // with 2 entries, giving true.
            var platesWithSameName = _methodBuilderMethod.Method.Hotel.PlateNamesUsedPlates().GroupBy(x => x).Where(x => x.Count() > 1).Any();
            IsPlateNameError = platesWithSameName;
            if (IsPlateNameError)
            {
                // With duplicate names no plates are shown, since plates are matched to trays by
                // name.
                SelectedPlates = null;
            }
            else
            {
                var platesInExpandedTray = new List<PlateTableViewModelBase>();
                foreach (var tray in HotelViewModel.Trays)
                {
                    // A tray contributes when it is expanded or pinned. Plates are appended in
                    // tray order and matched by name against _plates.
                    if (tray.IsExpandedOrPinned) platesInExpandedTray.AddRange(_plates.Where(p => tray.Plates.Select(m => m.PlateName).Contains(p.PlateName)).ToList());
                }
                SelectedPlates = platesInExpandedTray;
            }
            RaisePropertyChanged(() => SelectedPlates);
        }

        private List<BottleViewModel> CreateBottles()
        {
            List<BottleViewModel> bottles = new List<BottleViewModel>();
            if (_estimatedBufferConsumption > 0)
            {
                // Minimum bottle volume plus estimated consumption, rounded up to whole units of
                // 100000 and scaled by 100. For example, 50000 plus 120000 gives 170000, 1.7
                // rounds up to 2, and 2 × 100 gives 200.
                bottles.Add(new BottleViewModel("Buffer bottle", Model.Method.RunningBuffer, (int)(Math.Ceiling((_activeConfigurations.Included.First().MethodBuilderInstrumentConfiguration.CommandConfiguration.BottleMinVolume + _estimatedBufferConsumption) / 100000.0) * 100)));
            }
            else
            {
                // Placeholder row, so the buffer bottle is always listed even before estimates
                // exist.
                bottles.Add(new BottleViewModel("Buffer bottle", "", 0));
            }

            if (_waterBottleVolume >= 0)
            {
                bottles.Add(new BottleViewModel("Water bottle", "Water", _waterBottleVolume));
            }
            // The editable reagent bottle is added only when an included configuration belongs to
            // the 8-needle family.
            if (_activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle))
            {
                bottles.Add(new EditableReagentBottleViewModel("Reagent bottle", new ReagentBottle8K(Model.Method, _positioningHandler, _isGxPpublished, _dialogService, _activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles)));
            }

            return bottles;
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless. HotelViewModel is disposed whether
            // or not disposing is true, while listeners are removed only when disposing.
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveEventListeners();
                }
                HotelViewModel?.Dispose();
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        public bool IsRenderBeforePrintNeeded => false;
        public bool IsTraysShown => ShowMode == ShowMode.Trays;

        public ShowMode ShowMode
        {
            get { return _showMode; }
            set
            {
                // No equality check, so every assignment raises both ShowMode and IsTraysShown.
                _showMode = value;
                RaisePropertyChanged(() => ShowMode);
                RaisePropertyChanged(() => IsTraysShown);
            }
        }

        public SolutionVolumeSummaryViewModel SolutionVolumeSummaryViewModel { get; set; }


        public Block ToFlowDocumentBlock()
        {
            var methodSection = PrintFactory.NewSectionNoPageBreak;
            // The print editor is refreshed first so the tray blocks built below read current
            // data.
            HotelPrintViewModel.Refresh();
            // Tray mode prints bottles, per-tray plate layouts and plate tables; any other mode
            // prints bottles and the solution volume summary.
            if (IsTraysShown)
            {
                methodSection.Blocks.Add(GetBottlesFlowDocBlock());
                methodSection.Blocks.Add(GetPlatesFlowDocBlock());
                methodSection.Blocks.Add(PlateTableViewModelBase.GetPlateTables(_plates, true, true));
            }
            else
            {
                methodSection.Blocks.Add(GetBottlesFlowDocBlock());
                methodSection.Blocks.Add(PlateLayoutViewModel.GetSolutionSummaryFlowDocBlock(SolutionVolumeSummaryViewModel));
            }
            return methodSection;
        }

        private Block GetPlatesFlowDocBlock()
        {
            var tempMethodSection = PrintFactory.NewSectionNoPageBreak;
            var pageSection = PrintFactory.NewSectionNoPageBreak;
            var templateUri = new Uri("/Control.MethodBuilderPresentation;component/Views/PlateLayout/PlatePrintoutTemplate.xaml", UriKind.RelativeOrAbsolute);

            var rowGrid = new Grid();
            // Trays with neither plate used are left out, so they take no space in the printout.
            var trays = HotelPrintViewModel.Trays.Where(x => x.LeftPlate.IsPlateUsed || x.RightPlate.IsPlateUsed).ToList();
            // rowCount cycles between 1 and 2: each two-by-two grid holds two trays as rows, with
            // left and right plates as columns.
            int rowCount = 1;
            foreach (var tray in trays)
            {
                if (rowCount == 1)
                {
                    pageSection = PrintFactory.NewSectionNoPageBreak;
                    rowGrid = new Grid();

                    var column1 = new ColumnDefinition();
                    var column2 = new ColumnDefinition();
                    rowGrid.ColumnDefinitions.Add(column1);
                    rowGrid.ColumnDefinitions.Add(column2);

                    var row1 = new RowDefinition();
                    var row2 = new RowDefinition();
                    rowGrid.RowDefinitions.Add(row1);
                    rowGrid.RowDefinitions.Add(row2);
                }

                foreach (var plate in tray.Plates)
                {
                    // The resource dictionary is loaded again for every plate, so each plate gets
                    // its own Grid instance. Plates are skipped when the template entry is not a
                    // Grid.
                    if (!(new ResourceDictionary { Source = templateUri }["PlatePrintoutGrid"] is Grid tplate)) continue;
                    tplate.DataContext = plate;
                    // Only the second tray in a grid gets a 40-unit top gap.
                    tplate.Margin = rowCount > 1 ? new Thickness(0, 40, 0, 0) : new Thickness(0);

                    // The left plate goes in column 0 and any other plate in column 1.
                    Grid.SetColumn(tplate, tray.LeftPlate.Equals(plate) ? 0 : 1);
                    Grid.SetRow(tplate, rowCount == 1 ? 0 : 1);

                    rowGrid.Children.Add(tplate);
                }

                // The grid is flushed after two trays or at the last tray. With three trays, for
                // example, trays 1 and 2 share one grid, and tray 3 is flushed alone in a one-row
                // grid.
                if (rowCount == 2 || tray.Equals(trays.Last()))
                {
                    // When more trays exist than rowCount, the grid is placed in a fresh section
                    // instead of the one created at the start of the pair.
                    if (trays.Count > rowCount)
                    {
                        pageSection = PrintFactory.NewSectionNoPageBreak;
                    }
                    pageSection.Blocks.Add(new BlockUIContainer(rowGrid));
                    tempMethodSection.Blocks.Add(pageSection);
                    rowCount = 1;
                }
                else
                {
                    rowCount++;
                }
            }

            return tempMethodSection;
        }

        private Block GetBottlesFlowDocBlock()
        {
            var bottlesSection = PrintFactory.NewSectionNoPageBreak;
            bottlesSection.Margin = new Thickness(20, 40, 0, 0);
            var headerTable = PrintFactory.NewEmptyTable;
            var headerLabel = PrintFactory.GetNewParagraph(true, true);

            // Both resources are looked up with "as", so a missing or differently typed resource
            // leaves Data or Stroke null rather than throwing.
            Path bottleIcon = new Path
            {
                Data = Application.Current.Resources["BottleIconLg"] as PathGeometry,
                Stroke = Application.Current.Resources["TextSecondaryOverLightBrush"] as Brush,
                StrokeThickness = 2
            };
            Viewbox iconViewbox = new Viewbox
            {
                MaxHeight = 24,
                Margin = new Thickness(-5, 0, 15, 0),
                Child = bottleIcon
            };
            headerLabel.Inlines.Add(new InlineUIContainer(iconViewbox));

            var headerText = new Run
            {
                Text = "Bottles",
                BaselineAlignment = BaselineAlignment.Center
            };
            headerLabel.Inlines.Add(headerText);
            bottlesSection.Blocks.Add(headerLabel);

            var tableRowGroup = new TableRowGroup();
            // One table row per bottle, with five cells: name, volume or "empty", solution, then
            // two blank cells.
            foreach (var bottle in Bottles.Bottles)
            {
                var tableRow = new TableRow();

                tableRow.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.Name, 12D, FontWeights.Normal));
                // Empty bottles print "empty" in normal weight; others print the volume with "ml"
                // in demi-bold and right-aligned.
                tableRow.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.IsEmpty ? "empty" : $"{bottle.Volume} ml", 12D, bottle.IsEmpty ? FontWeights.Normal : FontWeights.DemiBold, TextAlignment.Right, 10, 1));
                tableRow.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.Solution, 12D, FontWeights.DemiBold, TextAlignment.Left, 0, 3));
                tableRow.Cells.Add(PrintFactory.GetNewCellNoBorder("", 12D, FontWeights.Normal));
                tableRow.Cells.Add(PrintFactory.GetNewCellNoBorder("", 12D, FontWeights.Normal));
                tableRowGroup.Rows.Add(tableRow);
            }
            headerTable.RowGroups.Add(tableRowGroup);

            bottlesSection.Blocks.Add(headerTable);
            return bottlesSection;
        }

        public void UpdateEstimations(int estimatedBufferConsumption, TimeSpan estimatedRuntime, int estimatedWaterConsumption)
        {
            _estimatedBufferConsumption = estimatedBufferConsumption;
            EstimatedRuntimeViewModel.EstimatedRuntime = estimatedRuntime;
            // Uses the same round-up formula as the buffer bottle. Storing the result replaces the
            // constructor's -1, so CreateBottles lists a water bottle whenever the value is
            // non-negative.
            _waterBottleVolume = (int)(Math.Ceiling((_activeConfigurations.Included.First().MethodBuilderInstrumentConfiguration.CommandConfiguration.BottleMinVolume + estimatedWaterConsumption) / 100000.0) * 100);
            // The bottle list is rebuilt immediately, so both new volumes appear without waiting
            // for a positioning update.
            Bottles.Bottles = CreateBottles();
            RaisePropertyChanged(() => Bottles);
        }

        private void UpdateSolutionVolumeSummary()
        {
            // Reloads the summary from the current method after every positioning update; it is
            // created once in the constructor and then only refreshed.
            SolutionVolumeSummaryViewModel.UpdateData(Model.Method);
        }
    }
}
