/*
 * Builds a sensorgram table: it turns the response injection and the row view models into an
 * ordered list of column definitions, and it maps each column and row pair to a read-only cell
 * through that column's value function. Table selection stays in sync with a shared
 * SelectableCurves object in both directions. Marker and exclusion events from the marker
 * assignment model refresh the rows and the context menu until Dispose detaches the handlers. Rows
 * must be in place before columns are built, because the concentration header and the ligand
 * columns read the current rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class SensorgramTableViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Typed as object because the view assigns this collection; the setter casts every item to
        /// SensorgramTableRowViewModel, so any other item type throws InvalidCastException.
        /// </summary>
        private ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
        private readonly SelectableCurves _selectableCurves;
        private readonly CurveMarkerAssignmentModel _curveMarkerAssignmentModel;
        private readonly bool _isMultipleRunsOpened;

        private List<SensorgramTableRowViewModel> _items;

        public IReadOnlyCollection<SensorgramTableRowViewModel> Items
        {
            // Wraps whatever list is current, so after UpdateTable replaces _items this returns
            // the new rows.
            get { return _items.AsReadOnly(); }
        }

        private readonly bool _showSubtractedCycles;

        public List<IMenuItemViewModel> MenuItems
        {
            // A new menu is built on every read, so raising MenuItems makes the view rebuild it
            // from the current marker assignment state.
            get { return TableMenuFactory.MarkerAssignmentAndCopyMenuItems(_curveMarkerAssignmentModel); }
        }

        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        public ObservableCollection<SampleTableColumnViewModel> Columns { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View sets value")]
        public ObservableCollection<object> SelectedTableItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                // Compares items in order, so the same rows in a different order still count as a
                // change. The early return stops UpdateCurvesSelectionChanged, which writes back
                // into this setter, from pushing an unchanged selection to SelectableCurves and
                // raising notifications again.
                if (_selectedItems.ToList().SequenceEqual(value))
                {
                    return;
                }

                _selectedItems = value;
                // Pushes the selected rows' curve models to the shared selection, which other
                // views of the same curves can observe.
                _selectableCurves.SetSelected(value.Cast<SensorgramTableRowViewModel>().Select(c=>c.Model));
                RaisePropertyChanged(() => MenuItems);
                RaisePropertyChanged(() => SelectedTableItems);
            }
        }

        /// <summary>
        /// Copies the shared curve selection back into the table, for use after the selection is
        /// changed elsewhere.
        /// </summary>
        public void UpdateCurvesSelectionChanged()
        {
            // Pairs every row with every selected curve and keeps rows whose curve key matches, so
            // the cost is rows times selected curves. The result follows table row order, not
            // selection order: rows A, B, C with C and A selected give [A, C]. Two selected curves
            // with the same key list the row twice.
            var selectedItems = _items
                .SelectMany(rowViewModel => _selectableCurves.Selected,
                (rowViewModel, curveModel) => new { rowViewModel, curveModel})
                .Where(a => a.rowViewModel.Model.CurveKey.Equals(a.curveModel.CurveKey))
                .Select(a => a.rowViewModel)
                .ToList();

            SelectedTableItems = new ObservableCollection<object>(selectedItems);
        }


        public string ConcentrationHeader
        {
            get
            {
                // Unit text comes from all current row models and is recomputed on each read.
                // CreateColumns reads it only once, so the column header stays fixed until the
                // columns are rebuilt.
                return "Concentration (" + EnumDisplayNames.ConcentrationUnitFor(_items.Select(i => i.Model)) + ")";
            }
        }

        /// <summary>
        /// Shows the "Blank cycles" column by default.
        /// </summary>
        public SensorgramTableViewModel(VariableAndResponseInjectionsModel variableAndResponseInjections, 
                                        IEnumerable<SensorgramTableRowViewModel> viewModels, 
                                        SelectableCurves selectableCurves, 
                                        CurveMarkerAssignmentModel curveMarkerAssignmentModel, 
                                        bool isMultipleRunsOpened) :
            this(variableAndResponseInjections, viewModels, selectableCurves, curveMarkerAssignmentModel, isMultipleRunsOpened, SubtractedCurveCyclesVisibility.Show)
        {
        }
        
        public SensorgramTableViewModel(VariableAndResponseInjectionsModel variableAndResponseInjections, 
                                        IEnumerable<SensorgramTableRowViewModel> viewModels, 
                                        SelectableCurves selectableCurves, 
                                        CurveMarkerAssignmentModel curveMarkerAssignmentModel, 
                                        bool isMultipleRunsOpened, 
                                        SubtractedCurveCyclesVisibility subtractedCurveCyclesColumnVisibility)
        {
            _selectableCurves = selectableCurves;
            _curveMarkerAssignmentModel = curveMarkerAssignmentModel;
            _isMultipleRunsOpened = isMultipleRunsOpened;

            // Copies the sequence so later enumeration does not re-run the caller's query.
            _items = viewModels.ToList();
            
            _showSubtractedCycles = subtractedCurveCyclesColumnVisibility==SubtractedCurveCyclesVisibility.Show;        
            // The marker model may be null; then nothing is subscribed, and Dispose returns early.
            if (_curveMarkerAssignmentModel != null)
            {
                // Both events go to the same handler, because an exclusion change also changes
                // what the rows display.
                _curveMarkerAssignmentModel.MarkersUpdated += HandleMarkersUpdated;
                _curveMarkerAssignmentModel.ExcludeUpdated += HandleMarkersUpdated;
            }
            // The grid asks this handler for each cell, and the handler delegates to
            // CellViewModel.
            RowColumnMapping = new DynamicDataGridMappedValueHandler(CellViewModel);
            // The first build always uses the single-channel layout ("Flow cell"); only
            // UpdateTable can switch to the "Channel" column.
            Columns = CreateColumns(variableAndResponseInjections, true);
        }

        /// <summary>
        /// Keeps the selection, the multiple-runs flag and the blank-cycles flag that the
        /// constructor set.
        /// </summary>
        public void UpdateTable(VariableAndResponseInjectionsModel variableAndResponseInjections, 
                                IEnumerable<SensorgramTableRowViewModel> viewModels, 
                                bool isSingleChannel)
        {
            // Must come before CreateColumns, because ConcentrationHeader and AddLigandColumns
            // read the rows.
            _items = viewModels.ToList();           
            Columns = CreateColumns(variableAndResponseInjections, isSingleChannel);
            RaisePropertyChanged(() => Columns);
            RaisePropertyChanged(() => Items);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is not a complex method.")]
        private ObservableCollection<SampleTableColumnViewModel> CreateColumns(VariableAndResponseInjectionsModel variableAndResponseInjections, bool isSingleChannel)
        {
            // Column order: optional Run, Cycle, Flow cell or Channel, four type columns,
            // solution, concentration, one column per distinct ligand source, Excluded, Curve
            // markers, optional Blank cycles, Temperature, plate id, position.
            var columns = new ObservableCollection<SampleTableColumnViewModel>();

            if (_isMultipleRunsOpened)
            {
                columns.Add(new SampleTableColumnViewModel("Run", row => new NumericCell(row.RunNumber)));
            }
            columns.Add(new SampleTableColumnViewModel("Cycle", row => new NumericCell(row.Cycle)));
            columns.Add(isSingleChannel ?
                new SampleTableColumnViewModel("Flow cell", row => new TextCell(row.FlowCell)):
                new SampleTableColumnViewModel("Channel", row => new NumericCell(row.Channel)));

            CreateTypeColumns(columns, variableAndResponseInjections.ResponseInjection);
            columns.Add(new SampleTableColumnViewModel(CreateSolutionText(variableAndResponseInjections.ResponseInjection), row => new TextCell(row.Solution)));
            // The header string is taken now, from the rows already in _items.
            columns.Add(new SampleTableColumnViewModel(ConcentrationHeader, row => new NumericCell(row.Concentration)));

            AddLigandColumns(columns, variableAndResponseInjections);

            columns.Add(new SampleTableColumnViewModel("Excluded", row => new TextCell(row.Excluded)));
            columns.Add(new SampleTableColumnViewModel("Curve markers", row => new TextCell(row.AssignedCurveMarkerNames)));
            
            if (_showSubtractedCycles)
            {
                columns.Add(new SampleTableColumnViewModel("Blank cycles", row => new TextCell(row.SubtractedCurves)));
            }

            columns.Add(new SampleTableColumnViewModel("Temperature", row => new NumericCell(row.Temperature)));

            columns.Add(new SampleTableColumnViewModel(CreatePlateIdentityText(variableAndResponseInjections.ResponseInjection), row => new TextCell(row.PlateIdentity)));
            columns.Add(new SampleTableColumnViewModel(CreatePositionText(variableAndResponseInjections.ResponseInjection), row => new TextCell(row.Position)));
            

            return columns;
        }

        /// <summary>
        /// Header is the injection's type-and-index text (named sub-injection ignored) plus "
        /// solution"; analyte injections get a trailing " A".
        /// </summary>
        private static string CreateSolutionText(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            var builder = new StringBuilder(injection.ToTypeAndIndexIgnoreNamedSubInjection().ToString());
            builder.Append(" solution");
            if (injection.InjectionType == InjectionDataModelType.Analyte)
            {
                builder.Append(" A");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Same pattern as CreateSolutionText, with the suffix " Control type".
        /// </summary>
        private static string CreateControlTypeText(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            var builder = new StringBuilder(injection.ToTypeAndIndexIgnoreNamedSubInjection().ToString());
            builder.Append(" Control type");
            if (injection.InjectionType == InjectionDataModelType.Analyte)
            {
                builder.Append(" A");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Same pattern, with the suffix " Plate id".
        /// </summary>
        private static string CreatePlateIdentityText(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            var builder = new StringBuilder(injection.ToTypeAndIndexIgnoreNamedSubInjection().ToString());
            builder.Append(" Plate id");
            if (injection.InjectionType == InjectionDataModelType.Analyte)
            {
                builder.Append(" A");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Same pattern, with the suffix " Position".
        /// </summary>
        private static string CreatePositionText(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            var builder = new StringBuilder(injection.ToTypeAndIndexIgnoreNamedSubInjection().ToString());
            builder.Append(" Position");
            if (injection.InjectionType == InjectionDataModelType.Analyte)
            {
                builder.Append(" A");
            }
            return builder.ToString();
        }
        
        /// <summary>
        /// The first three headers are fixed; only the control type header depends on the response
        /// injection.
        /// </summary>
        private static void CreateTypeColumns(ICollection<SampleTableColumnViewModel> columns, InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            columns.Add(new SampleTableColumnViewModel("Sensorgram type", row => new TextCell(row.SensorgramType)));
            columns.Add(new SampleTableColumnViewModel("Analysis step purpose", row => new TextCell(row.CyclePurpose)));
            columns.Add(new SampleTableColumnViewModel("Injection type", row => new TextCell(row.InjectionType)));
            columns.Add(new SampleTableColumnViewModel(CreateControlTypeText(injection), row => new TextCell(row.ControlType)));
        }

        private void AddLigandColumns(ObservableCollection<SampleTableColumnViewModel> columns, VariableAndResponseInjectionsModel variableAndResponseInjections)
        {
            // For each row, finds the last capture injection before the response injection, then
            // Distinct drops repeats in order of first appearance. Rows 1 and 2 with capture C1
            // and row 3 with none give a "C1 solution" column followed by "Immobilized ligand". No
            // rows means no ligand columns.
            var ligandInjects = Items.Select(row => row.Model.Injections.GetLastPrecedingCaptureInjection(variableAndResponseInjections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection())).Distinct();
            foreach (var ligandInject in ligandInjects)
            {
                if (ligandInject == null)
                {
                    // A null entry means no capture injection precedes the response, so the ligand
                    // name comes from the immobilization instead. Distinct leaves at most one such
                    // column.
                    columns.Add(new SampleTableColumnViewModel("Immobilized ligand", row=>new TextCell(row.Model.LigandModel.ImmobilizationLigandName)));
                    continue;
                }
                // Each lambda captures its own foreach variable, so every column reads the
                // solution of its own capture injection from each row.
                columns.Add(
                    new SampleTableColumnViewModel(ligandInject + " solution",
                        row => new TextCell(row.Model.Injections.GetInjectionModel(ligandInject).SolutionFromTypePatternPreferSubInjectionA()))
                    );
            }
        }

        /// <summary>
        /// The grid must pass a SampleTableColumnViewModel and a SensorgramTableRowViewModel,
        /// otherwise the casts throw.
        /// </summary>
        private IDynamicDataGridCellViewModel CellViewModel(object col, object row)
        {
            return ((SampleTableColumnViewModel)col).ValueFor((SensorgramTableRowViewModel)row);
        }       

        private void HandleMarkersUpdated(object sender, EventArgs e)
        {
            UpdateMarkers();
        }
        
        /// <summary>
        /// Iterates over a copy of the rows and then raises MenuItems, so the menu reflects the new
        /// markers.
        /// </summary>
        public void UpdateMarkers()
        {
            Items.ToList().ForEach(vm => vm.MarkersUpdated());
            RaisePropertyChanged(() => MenuItems);
        }
        
        /// <summary>
        /// Detaches both handlers; without this call the marker model keeps this view model
        /// reachable and keeps refreshing it.
        /// </summary>
        public void Dispose()
        {
            if (_curveMarkerAssignmentModel == null)
            {
                return;
            }
            _curveMarkerAssignmentModel.MarkersUpdated -= HandleMarkersUpdated;
            _curveMarkerAssignmentModel.ExcludeUpdated -= HandleMarkersUpdated;
        }
    }

    /// <summary>
    /// A column pairs a header with a function that builds a cell for any row.
    /// </summary>
    public class SampleTableColumnViewModel : PropertyChangedNotifier
    {
        private readonly Func<SensorgramTableRowViewModel, IMappedValueContainer> _valueFinder;

        public string HeadingText { get; set; }

        public SampleTableColumnViewModel(string header, Func<SensorgramTableRowViewModel, IMappedValueContainer> valueFinder)
        {
            HeadingText = header;
            _valueFinder = valueFinder;
        }

        public IDynamicDataGridCellViewModel ValueFor(SensorgramTableRowViewModel row)
        {
            // Creates a new cell view model on every call, so no cell is cached between grid
            // requests.
            return new DefaultDataGridCellViewModel(_valueFinder(row), false);
        }

        /// <summary>
        /// Returns the header, so displaying the column object shows its heading.
        /// </summary>
        public override string ToString()
        {
            return HeadingText;
        }
    }

    /// <summary>
    /// Read-only cell flagged as numeric; Value and CopyToClipboardValue return the same string.
    /// </summary>
    public class NumericCell : IMappedValueContainer
    {
        private readonly string _value;

        public NumericCell(int value)
        {
            // Integers are formatted with the current culture.
            _value = value.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Strings are kept as given, so a value that is already formatted can still be marked
        /// numeric.
        /// </summary>
        public NumericCell(string value)
        {
            _value = value;
        }

        public object Value()
        {
            return _value;
        }

        public object CopyToClipboardValue()
        {
            return _value;
        }

        /// <summary>
        /// Paste is ignored, and SetValue returns false, so the grid cannot edit this cell.
        /// </summary>
        public void ClipboardPaste(string value)
        {
        }

        public bool SetValue(object value)
        {
            return false;
        }

        public bool IsNumeric
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Same read-only behaviour as NumericCell, but IsNumeric is false.
    /// </summary>
    public class TextCell : IMappedValueContainer
    {
        private readonly string _value;

        public TextCell(string value)
        {
            _value = value;
        }

        public object Value()
        {
            return _value;
        }

        public object CopyToClipboardValue()
        {
            return _value;
        }

        public void ClipboardPaste(string value)
        {
        }

        public bool SetValue(object value)
        {
            return false;
        }

        public bool IsNumeric
        {
            get
            {
                return false;
            }
        }
    }
}
