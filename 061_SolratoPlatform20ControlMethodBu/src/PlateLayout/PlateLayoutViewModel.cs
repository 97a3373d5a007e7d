/*
 * Backs a plate layout page for a method and turns it into printed output. The constructor builds
 * two hotel views, one for the screen and one for printing. It also builds the bottle list, the
 * plate tables and one visibility entry per custom variable. Positioning updates rebuild the
 * plates, bottles and visibility entries, and hotel selection narrows the plates shown to the
 * selected tray. UpdateEstimations adds the water bottle once a water volume is known.
 * ToFlowDocumentBlock puts bottles, plate pictures, plate tables or the solution summary into
 * sections, depending on ShowMode and the bottle flag.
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
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    public class PlateLayoutViewModel : ValidatingViewModel, IPrintable
    {
        /// <summary>
        /// Holds the sort order, assay steps, running buffer and reagent flask that the bottles,
        /// plates and variable lists are read from.
        /// </summary>
        private readonly Method _method;
        /// <summary>
        /// Subscribed to in the constructor and detached and set to null in Dispose.
        /// </summary>
        private IPositioningHandler _positioningHandler;
        private readonly IWellColorProvider _wellColors;
        private readonly ActiveConfigurations _activeConfigurations;
        private bool _disposed;
        /// <summary>
        /// Replaced as a whole by CreatePlates, and every plate-wide update loops over the current
        /// list.
        /// </summary>
        private List<PlateTableViewModelBase> _plates;
        /// <summary>
        /// Starts at -1, which keeps the water bottle out of CreateBottles until UpdateEstimations
        /// sets a value of zero or more.
        /// </summary>
        private int _waterBottleVolume;
        private ShowMode _showMode;
        private bool _isSettingsPanelExpanded;
        private bool _isBootlePageShown;
        private readonly IDialogService _dialogService;

        public BottlesViewModel Bottles { get; }

        public HotelViewModel HotelViewModel { get; private set; }
        /// <summary>
        /// A separate hotel built with the print plate factory and a NullPositioningHandler,
        /// refreshed only by ToFlowDocumentBlock for printing.
        /// </summary>
        private HotelViewModel HotelPrintViewModel { get; }

        /// <summary>
        /// Stored on the method itself, so the order travels with the method. An unchanged value
        /// returns early; a new one is written, announced and then applied to each plate's rows.
        /// </summary>
        public ListSortDirection SelectedPlateLayoutGridSortOrder
        {
            get => _method.PositionSortOrder;
            set
            {
                if (value == _method.PositionSortOrder) return;
                _method.PositionSortOrder = value;
                RaisePropertyChanged(() => SelectedPlateLayoutGridSortOrder);

                UpdateGridSortOrder(_method.PositionSortOrder);
            }
        }

        public bool IsSettingsPanelExpanded
        {
            get => _isSettingsPanelExpanded;
            set
            {
                _isSettingsPanelExpanded = value;
                RaisePropertyChanged(() => IsSettingsPanelExpanded);
            }
        }

        /// <summary>
        /// A new instance for each view model, so the visibility flags below start from its
        /// defaults and the custom variable settings start empty.
        /// </summary>
        private readonly PlateLayoutVariableSettings _plateLayoutVariableSettings;

        public bool IsWellIndicatorVisible
        {
            get => _plateLayoutVariableSettings.UseWellIndicator;
            set
            {
                _plateLayoutVariableSettings.UseWellIndicator = value;
                RaisePropertyChanged(() => IsWellIndicatorVisible);
            }
        }

        public bool IsVolumeVisible
        {
            get => _plateLayoutVariableSettings.UseVolume;
            set
            {
                _plateLayoutVariableSettings.UseVolume = value;
                RaisePropertyChanged(() => IsVolumeVisible);
            }
        }

        /// <summary>
        /// Concentration and dilution, unlike well indicator and volume, are pushed to every plate
        /// straight away; volume and well indicator are only read again when printing.
        /// </summary>
        public bool IsConcentrationVisible
        {
            get => _plateLayoutVariableSettings.UseConcentration;
            set
            {
                _plateLayoutVariableSettings.UseConcentration = value;
                RaisePropertyChanged(() => IsConcentrationVisible);
                UpdatePlateTableVariableVisibility();
            }
        }

        public bool IsDilutionVisible
        {
            get => _plateLayoutVariableSettings.UseDilution;
            set
            {
                _plateLayoutVariableSettings.UseDilution = value;
                RaisePropertyChanged(() => IsDilutionVisible);
                UpdatePlateTableVariableVisibility();
            }
        }

        /// <summary>
        /// Holds one entry per custom variable setting, matched by Name, and kept in step with the
        /// settings by UpdateViewModelPlateTableVariableVisibility.
        /// </summary>
        public List<PlateTableVariableVisibility> PlateTableVariableVisibility { get; set; }

        /// <summary>
        /// Backed by IncludeBottleVolumes; when true, ToFlowDocumentBlock puts the bottle block
        /// before the rest of the printout in either show mode.
        /// </summary>
        public bool IsBootlePageShown
        {
            get => _plateLayoutVariableSettings.IncludeBottleVolumes;
            set
            {
                _plateLayoutVariableSettings.IncludeBottleVolumes = value;
                RaisePropertyChanged(() => IsBootlePageShown);
            }
        }

        /// <summary>
        /// Delegates to SolutionVolumeSummaryViewModel, which the constructor assigns last, so this
        /// property can't be used before construction ends. A changed order shows the busy cursor
        /// before the change is raised.
        /// </summary>
        public TotalVolumeGridSortOrder SelectedTotalVolumeGridSortOrder
        {
            get => SolutionVolumeSummaryViewModel.SortOrder;
            set
            {
                if (value == SolutionVolumeSummaryViewModel.SortOrder)
                    return;

                SolutionVolumeSummaryViewModel.SortOrder = value;

                BusyMouseCursor.Show();
                RaisePropertyChanged(() => SelectedTotalVolumeGridSortOrder);
            }
        }

        /// <summary>
        /// Null when the hotel has no selected tray; otherwise the plates whose PlateName appears
        /// in that tray.
        /// </summary>
        public List<PlateTableViewModelBase> SelectedPlates { get; private set; }

        private void UpdateGridSortOrder(ListSortDirection positionSortOrder)
        {
            foreach (var plate in _plates)
            {
                plate.UpdateGridRowOrder(positionSortOrder);
            }
        }

        public EstimatedRuntimeViewModel EstimatedRuntimeViewModel { get; } = new EstimatedRuntimeViewModel();

        /// <summary>
        /// The order matters: HotelViewModel must exist before CreateBottles reads its bottle views
        /// and before CreatePlates reads its selected tray. Needle capabilities come from the first
        /// included configuration, so an empty Included list throws; a null wellColors throws
        /// ArgumentNullException.
        /// </summary>
        public PlateLayoutViewModel(Method method, IPositioningHandler positioningHandler, IPlateViewModelFactory plateFactory, IPlateViewModelFactory printPlateFactory, IWellColorProvider wellColors, ActiveConfigurations activeConfigurations, bool isGxPPublishedMode, bool isGxPMode, IDialogService dialogService)
        {
            _method = method;
            _plateLayoutVariableSettings = new PlateLayoutVariableSettings(); // Method (036) holds no PlateLayoutVariableSettings in this version
            _positioningHandler = positioningHandler;
            _wellColors = wellColors ?? throw new ArgumentNullException(nameof(wellColors));
            _activeConfigurations = activeConfigurations;
            _waterBottleVolume = -1;
            _dialogService = dialogService;

            HotelViewModel = new HotelViewModel(_method, _positioningHandler, plateFactory, isGxPPublishedMode, isGxPMode, dialogService, activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles, activeConfigurations.Included.FirstOrDefault());
            // Same inputs as the screen hotel except the positioning handler and plate factory, so
            // printing never touches the hotel the user is working with.
            HotelPrintViewModel = new HotelViewModel(_method, new NullPositioningHandler(), printPlateFactory, isGxPPublishedMode, isGxPMode, dialogService, activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles, activeConfigurations.Included.FirstOrDefault());
            Bottles = new BottlesViewModel(CreateBottles());
            CreatePlates();
            // Runs after CreatePlates, whose plates it reads through
            // UpdatePlateTableVariableVisibility only when that is called later.
            CreateViewModelPlateTableVariableVisibility();

            // Subscriptions come after everything they rebuild exists; Dispose removes both.
            _positioningHandler.PositioningUpdated += OnPositioningChanged;
            HotelViewModel.SelectionChanged += OnHotelSelectionChanged;

            SolutionVolumeSummaryViewModel = new SolutionVolumeSummaryViewModel(_method);
        }

        public bool IsRenderBeforePrintNeeded => true;

        /// <summary>
        /// True when the screen hotel has at least one tray.
        /// </summary>
        public bool IsPlates => HotelViewModel.Trays.Count > 0;

        public bool IsTraysShown => ShowMode == ShowMode.Trays;
        public SolutionVolumeSummaryViewModel SolutionVolumeSummaryViewModel { get; set; }

        /// <summary>
        /// IsTraysShown is derived from ShowMode, so both are raised on each set.
        /// </summary>
        public ShowMode ShowMode
        {
            get => _showMode;
            set
            {
                _showMode = value;
                RaisePropertyChanged(() => ShowMode);
                RaisePropertyChanged(() => IsTraysShown);
            }
        }

        /// <summary>
        /// Refreshes the print hotel first so the plate pictures match the method. In tray mode the
        /// section holds the optional bottles, the plate pictures and the plate tables; in any
        /// other mode it holds the optional bottles and the solution summary.
        /// </summary>
        public Block ToFlowDocumentBlock()
        {
            Section mainSection = PrintFactory.NewSection;
            HotelPrintViewModel.Refresh();

            if (IsTraysShown)
            {
                if (IsBootlePageShown)
                {
                    mainSection.Blocks.Add(GetBottlesFlowDocBlock());
                }
                mainSection.Blocks.Add(GetPlatesFlowDocBlock());
                mainSection.Blocks.Add(PlateTableViewModelBase.GetPlateTables(_plates, IsVolumeVisible, IsWellIndicatorVisible));
            }
            else
            {
                if (IsBootlePageShown)
                {
                    mainSection.Blocks.Add(GetBottlesFlowDocBlock());
                }

                mainSection.Blocks.Add(GetSolutionSummaryFlowDocBlock(SolutionVolumeSummaryViewModel));
            }

            return mainSection;
        }

        /// <summary>
        /// Lays the print plates out two per row and four per table, walking every tray's plates
        /// with counter i. With five plates, plates 1 and 2 fill the first row. At plate 3 (i is 3)
        /// that row is stored, a spacer row with one padded empty cell follows, and plates 3 and 4
        /// share a new row. At plate 5 (i is 5) the table is closed into its section, and i
        /// restarts at 1 in a new table.
        /// </summary>
        private Block GetPlatesFlowDocBlock()
        {
            Section section = PrintFactory.NewSectionNoPageBreak;
            Section layoutSection = PrintFactory.NewSectionNoPageBreak;

            // Pack URI of the XAML resource dictionary that holds the PlatePrintoutTemplate entry.
            var path = new Uri("/Control.MethodBuilderPresentation;component/Views/PlateLayout/PlatePrintoutTemplate.xaml", UriKind.RelativeOrAbsolute);
            var layout = new Table();
            var rowGroup = new TableRowGroup();
            var row = new TableRow();
            var i = 1;

            foreach (var tray in HotelPrintViewModel.Trays)
            {
                foreach (var plate in tray.Plates)
                {
                    if (i == 3)
                    {
                        rowGroup.Rows.Add(row);
                        row = new TableRow();
                        row.Cells.Add(new TableCell { Padding = new System.Windows.Thickness(10) });
                        rowGroup.Rows.Add(row);
                        row = new TableRow();
                    }
                    else if (i == 5)
                    {
                        i = 1;
                        rowGroup.Rows.Add(row);
                        layout.RowGroups.Add(rowGroup);
                        layoutSection.Blocks.Add(layout);
                        section.Blocks.Add(layoutSection);
                        
                        // The tables after the first start in a NewSection instead of a
                        // NoPageBreak section.
                        layoutSection = PrintFactory.NewSection;
                        layout = new Table();
                        rowGroup = new TableRowGroup();
                        row = new TableRow();
                    }

                    // A new ResourceDictionary is loaded for every plate so each plate gets its
                    // own container, since a WPF element can have only one parent. A missing or
                    // mistyped template yields null and the plate is left out.
                    BlockUIContainer plateLayout = new System.Windows.ResourceDictionary { Source = path }["PlatePrintoutTemplate"] as BlockUIContainer;
                    if (plateLayout != null)
                    {
                        plateLayout.DataContext = plate;
                        row.Cells.Add(new TableCell(plateLayout));
                    }

                    // Counts even when no cell was added, so the two-by-two grouping stays aligned
                    // with the plates.
                    i++;
                }
            }

            // Stores whatever the last row holds; with no plates at all the result is one empty
            // table.
            rowGroup.Rows.Add(row);
            layout.RowGroups.Add(rowGroup);
            layoutSection.Blocks.Add(layout);
            section.Blocks.Add(layoutSection);

            return section;
        }

        /// <summary>
        /// Static so a page or caller without this view model can print a summary. The Solution
        /// column spans three grid columns, so the heading spans Columns.Count + 2. For example,
        /// four columns including Solution take 3 + 1 + 1 + 1 = 6 spans.
        /// </summary>
        public static Block GetSolutionSummaryFlowDocBlock(SolutionVolumeSummaryViewModel solutionVolumeSummaryViewModel)
        {
            Section mainSection = PrintFactory.NewSection;
            Table layout = PrintFactory.NewEmptyTable;
            TableRowGroup rowGrp = new TableRowGroup();

            Paragraph p = PrintFactory.GetNewParagraph(true, true);
            p.Padding = new System.Windows.Thickness(0, 0, 0, 0);
            p.Inlines.Add("Solution volume summary");

            var h = new TableRow();
            var heading = new TableCell(p)
            {
                Padding = new System.Windows.Thickness(0, 0, 0, 0),
                ColumnSpan = solutionVolumeSummaryViewModel.Columns.Count + 2
            };

            h.Cells.Add(heading);
            rowGrp.Rows.Add(h);


            var headerRow = new TableRow();
            foreach (var columnViewModel in solutionVolumeSummaryViewModel.Columns)
            {
                string columnName = columnViewModel.Heading;
                // An empty or null unit adds nothing; a unit of ml turns a heading of Volume into
                // "Volume (ml)".
                var r = string.IsNullOrEmpty(columnViewModel.Unit) ? string.Empty : " (" + columnViewModel.Unit + ")";
                TableCell cell;
                // Matched without regard to case, and the same test picks the three-span cells in
                // the data rows below.
                if (columnViewModel.Heading.Equals("Solution", StringComparison.OrdinalIgnoreCase))
                {
                    cell = PrintFactory.GetNewCell(columnName + r, 12, 1 + 2);
                }
                else
                {
                    cell = PrintFactory.GetNewCell(columnName + r, 12);
                }

                cell.Background = ResourceFinder.GetBrush("TableHeaderBackground");
                headerRow.Cells.Add(cell);
            }

            rowGrp.Rows.Add(headerRow);

            // Each value is cast to CycleRunListCellViewModel, so a column returning another type
            // throws InvalidCastException. Numeric columns are right-aligned and the others
            // left-aligned.
            foreach (var rowViewModel in solutionVolumeSummaryViewModel.OrderedSolutionVolumeSummaryRows)
            {
                var row = new TableRow();
                foreach (var columnViewModel in solutionVolumeSummaryViewModel.Columns)
                {
                    if (columnViewModel.Heading.Equals("Solution", StringComparison.OrdinalIgnoreCase))
                    {
                        row.Cells.Add(PrintFactory.GetNewCell(((CycleRunListCellViewModel)columnViewModel.ValueFor(rowViewModel)).Value, 12,  1 + 2));
                    }
                    else
                    {
                        row.Cells.Add(PrintFactory.GetNewCell(((CycleRunListCellViewModel)columnViewModel.ValueFor(rowViewModel)).Value, 12, columnViewModel.IsNumeric ? System.Windows.TextAlignment.Right : System.Windows.TextAlignment.Left));
                    }
                }

                rowGrp.Rows.Add(row);
            }

            layout.RowGroups.Add(rowGrp);
            mainSection.Blocks.Add(layout);

            return mainSection;
        }

        /// <summary>
        /// Builds a header of icon and title, then one table row per bottle. Each row holds the
        /// name, the volume in ml or "empty", the solution and two empty cells.
        /// </summary>
        private Block GetBottlesFlowDocBlock()
        {
            Section section = PrintFactory.NewSection;

            Section bottleLayoutSection = PrintFactory.NewSection;
            Table bottleLayout = PrintFactory.NewEmptyTable;
            //header
            Paragraph header = PrintFactory.GetNewParagraph(true, true);
            //header icon

            Path bottlePath = new Path
            {
                Data = Application.Current.Resources["BottleIconLg"] as PathGeometry,
                Stroke = Application.Current.Resources["TextSecondaryOverLightBrush"] as Brush,
                StrokeThickness = 2
            };

            // The Viewbox scales the bottle geometry to at most 24 units high; the negative left
            // margin pulls it toward the section edge.
            Viewbox bottleIconBox = new Viewbox
            {
                MaxHeight = 24,
                Margin = new Thickness(-5, 0, 15, 0),
                Child = bottlePath,
            };

            header.Inlines.Add(new InlineUIContainer(bottleIconBox));

            Run titleRun = new Run
            {
                Text = "Bottles",
                BaselineAlignment = System.Windows.BaselineAlignment.Center
            };
            header.Inlines.Add(titleRun);

            bottleLayoutSection.Blocks.Add(header);

            TableRowGroup rowGrp = new TableRowGroup();
            foreach (var bottle in Bottles.Bottles)
            {
                TableRow row = new TableRow();
                row.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.Name, 12, FontWeights.Normal));
                row.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.IsEmpty ? "empty" : bottle.Volume + " ml", 12, bottle.IsEmpty ? FontWeights.Normal : FontWeights.DemiBold, TextAlignment.Right, 10, 1));
                row.Cells.Add(PrintFactory.GetNewCellNoBorder(bottle.Solution, 12, FontWeights.DemiBold, TextAlignment.Left, 0, 3));
                row.Cells.Add(PrintFactory.GetNewCellNoBorder("", 12, FontWeights.Normal));
                row.Cells.Add(PrintFactory.GetNewCellNoBorder("", 12, FontWeights.Normal));
                rowGrp.Rows.Add(row);
            }

            bottleLayout.RowGroups.Add(rowGrp);
            bottleLayoutSection.Blocks.Add(bottleLayout);
            section.Blocks.Add(bottleLayoutSection);

            return section;
        }

        /// <summary>
        /// Rebuilds the plates, which also recomputes SelectedPlates, and the bottles. The variable
        /// visibilities are then synced by name, and their final step pushes the flags onto the new
        /// plates, so this order must hold.
        /// </summary>
        private void OnPositioningChanged(object sender, EventArgs e)
        {
            CreatePlates();
            Bottles.Bottles = CreateBottles();
            UpdateViewModelPlateTableVariableVisibility(GetCustomVariables());
            RaisePropertyChanged(() => Bottles);
            RaisePropertyChanged(() => SelectedPlates);
        }

        /// <summary>
        /// Matches plates to the selected tray by PlateName; clearing the selection sets
        /// SelectedPlates to null.
        /// </summary>
        private void OnHotelSelectionChanged(object sender, EventArgs e)
        {
            SelectedPlates = HotelViewModel.SelectedTray == null ? null : _plates.Where(p => HotelViewModel.SelectedTray.Plates.Select(m => m.PlateName).Contains(p.PlateName)).ToList();

            RaisePropertyChanged(() => SelectedPlates);
        }

        /// <summary>
        /// Besides rebuilding, it keeps in SelectedPlates only the plates with at least one row
        /// that belong to the selected tray.
        /// </summary>
        public void CreatePlates()
        {
            _plates = PlateTableViewModelBase.CreatePlates(_activeConfigurations, _method, this, _wellColors, _dialogService);
            SelectedPlates = HotelViewModel.SelectedTray == null ? null : _plates.Where(p => p.RowCount > 0 && HotelViewModel.SelectedTray.Plates.Select(m => m.PlateName).Contains(p.PlateName)).ToList();
        }

        /// <summary>
        /// Starts a fresh visibility list after syncing the settings with the method's current
        /// custom variables, one entry per remaining setting.
        /// </summary>
        private void CreateViewModelPlateTableVariableVisibility()
        {
            PlateTableVariableVisibility = new List<PlateTableVariableVisibility>();
            var customVariables = GetCustomVariables();
            UpdateModelPlateLayoutCustomVariableSettings(customVariables, _plateLayoutVariableSettings.PlateLayoutCustomVariableSettings);

            foreach (var customVariableSettings in _plateLayoutVariableSettings.PlateLayoutCustomVariableSettings)
            {
                PlateTableVariableVisibility.Add(new PlateTableVariableVisibility(this, customVariableSettings));
            }
        }

        /// <summary>
        /// Syncs the settings list with the variables by name. Missing names are added with
        /// UseVariable set to true, and names no longer present are removed. Removals are gathered
        /// first because a List can't be changed while it is enumerated.
        /// </summary>
        private void UpdateModelPlateLayoutCustomVariableSettings(List<CustomVariable> customVariables,  List<PlateLayoutCustomVariableSetting> plateLayoutCustomVariableSettings)
        {
            foreach (var variable in customVariables)
            {
                if (plateLayoutCustomVariableSettings.All(x => x.Name != variable.Name))
                {
                    var cVar = new PlateLayoutCustomVariableSetting { Name = variable.Name, UseVariable = true };
                    plateLayoutCustomVariableSettings.Add(cVar);
                }
            }

            var customSettingsToRemove = new List<PlateLayoutCustomVariableSetting>();
            foreach (var plateLayoutCustomVariableSetting in _plateLayoutVariableSettings.PlateLayoutCustomVariableSettings)
            {
                if (customVariables.All(x => x.Name != plateLayoutCustomVariableSetting.Name))
                {
                    customSettingsToRemove.Add(plateLayoutCustomVariableSetting);
                }
            }

            foreach (var setting in customSettingsToRemove)
            {
                plateLayoutCustomVariableSettings.Remove(setting);
            }
        }

        /// <summary>
        /// Keeps existing visibility entries for names that remain, so their state survives a
        /// rebuild. It adds entries for new settings, drops entries whose setting is gone, and
        /// finally pushes the result to every plate.
        /// </summary>
        private protected void UpdateViewModelPlateTableVariableVisibility(List<CustomVariable> existingCustomVariables)
        {
            UpdateModelPlateLayoutCustomVariableSettings(existingCustomVariables, _plateLayoutVariableSettings.PlateLayoutCustomVariableSettings);
            foreach (var customVariableSetting in _plateLayoutVariableSettings.PlateLayoutCustomVariableSettings)
            {
                if(PlateTableVariableVisibility.All(item => item.Name != customVariableSetting.Name))
                {
                    PlateTableVariableVisibility.Add(new PlateTableVariableVisibility(this, customVariableSetting));
                }
            }

            var visibilitiesToRemove = new List<PlateTableVariableVisibility>();
            foreach (var plateTableVariableVisibility in PlateTableVariableVisibility)
            {
                if (_plateLayoutVariableSettings.PlateLayoutCustomVariableSettings.All(item => item.Name != plateTableVariableVisibility.Name))
                {
                    visibilitiesToRemove.Add(plateTableVariableVisibility);
                }
            }

            foreach (var visibility in visibilitiesToRemove)
            {
                PlateTableVariableVisibility.Remove(visibility);
            }

            UpdatePlateTableVariableVisibility();
        }

        /// <summary>
        /// Reads only the first cycle instance of each assay step and keeps the first variable met
        /// for each name. Steps with variables X, Y and then Y, Z give X, Y, Z, with Y from the
        /// first step. A step with no cycle instances adds nothing.
        /// </summary>
        private List<CustomVariable> GetCustomVariables()
        {
            var existingCustomVariables = new List<CustomVariable>();
            foreach (var assayStep in _method.AssaySteps)
            {
                CycleInstance cycleInstance = assayStep.CycleRunCollection.FirstOrDefault();
                if (cycleInstance != null)
                {
                    foreach (var commandCycleData in cycleInstance.CycleDataRow.CommandCycleDataList)
                    {
                        foreach (var customVariable in commandCycleData.Command.CustomVariables)
                        {
                            if (existingCustomVariables.All(item => item.Name != customVariable.Name))
                            {
                                existingCustomVariables.Add(customVariable);
                            }
                        }
                    }
                }
            }

            return existingCustomVariables;
        }

        /// <summary>
        /// The null check matters because the concentration and dilution setters can run before the
        /// constructor creates the list. Only visible entries are passed, together with the
        /// concentration and dilution flags.
        /// </summary>
        public void UpdatePlateTableVariableVisibility()
        {
            if (PlateTableVariableVisibility != null)
            {
                var existingVariableVisibilities = PlateTableVariableVisibility
                    .Where(item => item.IsVisible).ToList();
                foreach (var plate in _plates)
                {
                    plate.UpdatePlateTableVariableVisibility(existingVariableVisibilities, IsConcentrationVisible, IsDilutionVisible);
                }
            }
        }

        /// <summary>
        /// The buffer bottle always comes first. An empty buffer is listed with no solution and
        /// zero volume. The water bottle is listed only once _waterBottleVolume is zero or more,
        /// and the reagent bottle only for the Solrato1Needle instrument family.
        /// </summary>
        private List<BottleViewModel> CreateBottles()
        {
            var bottles = new List<BottleViewModel>
            {
                !HotelViewModel.BufferBottleViewModel.IsEmpty
                    ? new BottleViewModel("Buffer bottle", _method.RunningBuffer,
                        HotelViewModel.BufferBottleViewModel.Volume)
                    : new BottleViewModel("Buffer bottle", "", 0)
            };

            if (_waterBottleVolume >= 0)
            {
                bottles.Add(new BottleViewModel("Water bottle", "Water",
                    _waterBottleVolume));
            }

            if (_activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato1Needle))
            {
                bottles.Add(!HotelViewModel.ReagentBottleViewModel.IsEmpty
                    ? new BottleViewModel("Reagent bottle", _method.Hotel.CustomReagentFlask.Content.Solution,
                        HotelViewModel.ReagentBottleViewModel.Volume)
                    : new BottleViewModel("Reagent bottle", "", 0));
            }

            return bottles;
        }

        /// <summary>
        /// Runs its cleanup once, guarded by _disposed. It detaches both handlers and disposes the
        /// screen hotel, while base.Dispose is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_positioningHandler != null)
                    {
                        _positioningHandler.PositioningUpdated -= OnPositioningChanged;
                        _positioningHandler = null;
                    }

                    if (HotelViewModel != null)
                    {
                        HotelViewModel.SelectionChanged -= OnHotelSelectionChanged;
                        HotelViewModel.Dispose();
                        HotelViewModel = null;
                    }
                    SelectedPlates = null;
                    _plates = null;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The water volume is BottleMinVolume plus the estimated consumption, divided by 100000,
        /// rounded up and multiplied by 100. A minimum of 50000 plus 120000 gives 1.7, then 2, then
        /// 200, and a sum of 0 gives 0, which still lists the bottle. The first included
        /// configuration supplies the minimum.
        /// </summary>
        public void UpdateEstimations(int estimatedBufferConsumption, TimeSpan estimatedRuntime, int estimatedWaterConsumption)
        {
            HotelViewModel.UpdateEstimatedBufferConsumption(estimatedBufferConsumption);
            EstimatedRuntimeViewModel.EstimatedRuntime = estimatedRuntime;
            _waterBottleVolume = ((int)Math.Ceiling((_activeConfigurations.Included.First().MethodBuilderInstrumentConfiguration.CommandConfiguration.BottleMinVolume + estimatedWaterConsumption) / 100000.0) * 100);
            Bottles.Bottles = CreateBottles();
            RaisePropertyChanged(() => Bottles);
        }

        /// <summary>
        /// Re-reads the method, so it should run after the method's solutions or volumes change.
        /// </summary>
        public void UpdateSolutionVolumeSummary()
        {
            SolutionVolumeSummaryViewModel.UpdateData(_method);
        }
    }
}
