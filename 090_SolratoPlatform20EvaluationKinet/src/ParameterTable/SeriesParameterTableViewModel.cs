using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable
{
    /// <summary>
    /// View model for the series parameter table.
    /// </summary>
    public sealed class SeriesParameterTableViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly DynamicDataGridMappedValueHandler _rowColumnMapping = new DynamicDataGridMappedValueHandler(TableValue);

        private SelectableCurves _curves;
        private ObservableCollection<object> _selectedRows;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeriesParameterTableViewModel"/> class.
        /// </summary>
        /// <param name="topHeaderText">Text for the top header in the table.</param>
        /// <param name="columns">Columns to display.</param>
        /// <param name="rows">Rows to display.</param>
        /// <param name="curves">List of curves.</param>
        internal SeriesParameterTableViewModel(string topHeaderText, IEnumerable<SeriesParameterTableColumnViewModel> columns, IEnumerable<SeriesParameterTableRowViewModel> rows, SelectableCurves curves)
        {
            var columnsList = columns.ToList();
            ColumnGroups = new ObservableCollection<ColumnGroup>
                               {
                                   new ColumnGroup(topHeaderText, new ObservableCollection<object>(columnsList))
                               };
            // Headers are hidden only when every column name is null, empty or whitespace; with no
            // columns at all they are hidden too.
            ColumnHeadersVisible = columnsList.Any(c => !string.IsNullOrWhiteSpace(c.Name));
            Rows = new ObservableCollection<SeriesParameterTableRowViewModel>(rows);
            SelectedRows = new ObservableCollection<object>();

            _curves = curves;
            // Without curves the table shows rows but never syncs selection with curves.
            if (_curves == null) return;

            _curves.SelectionChanged += CurvesOnSelectionChanged;
            // Runs the handler once so the initial row selection matches curves already selected
            // before this table existed.
            CurvesOnSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets a mapping between rows/ columns and cell view model.
        /// </summary>
        public DynamicDataGridMappedValueHandler RowColumnMapping
        {
            get { return _rowColumnMapping; }
        }

        /// <summary>
        /// Gets a value indicating whether the column header should be shown
        /// </summary>
        public bool ColumnHeadersVisible { get; private set; }
        
        /// <summary>
        /// Gets a list of groups of columns.
        /// </summary>
        public ObservableCollection<ColumnGroup> ColumnGroups { get; private set; }

        /// <summary>
        /// Gets a list of rows to display.
        /// </summary>
        public ObservableCollection<SeriesParameterTableRowViewModel> Rows { get; private set; }

        /// <summary>
        /// Gets or sets a list of selected rows.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Set by view.")]
        public ObservableCollection<object> SelectedRows
        {
            get
            {
                return _selectedRows;
            }
            set
            {
                if (value == _selectedRows) return;
                // Skipping an equal selection stops a feedback loop: setting curves raises
                // SelectionChanged, which rebuilds SelectedRows with the same rows and would set
                // curves again.
                if (value != null && _selectedRows != null && value.SequenceEqual(_selectedRows)) return;

                _selectedRows = value;
                RaisePropertyChanged(() => SelectedRows);

                if (_selectedRows == null || _curves == null) return;

                // Every selected item must be a row view model, or the cast throws; rows without a
                // curve pass null curves on.
                _curves.SetSelected(_selectedRows.Cast<SeriesParameterTableRowViewModel>().Select(p => p.Curve));
            }
        }

        private void CurvesOnSelectionChanged(object sender, EventArgs eventArgs)
        {
            // Matching is by curve key rather than reference, so rows still match when the curve
            // objects are different instances with the same key.
            var selectedCurveKeys = new HashSet<IKey>(_curves.Selected.Select(c => c.CurveKey));

            // Throws if any row has no curve, because its CurveKey is read.
            SelectedRows = new ObservableCollection<object>(Rows.Where(r => selectedCurveKeys.Contains(r.Curve.CurveKey)));
        }

        private static IDynamicDataGridCellViewModel TableValue(object columnViewModel, object rowViewModel)
        {
            return new SeriesParameterTableCellViewModel((SeriesParameterTableColumnViewModel) columnViewModel, (SeriesParameterTableRowViewModel) rowViewModel);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            if (_curves != null)
            {
                // Unsubscribing lets the curve selection stop holding this table alive; setting
                // the field to null makes a second Dispose do nothing.
                _curves.SelectionChanged -= CurvesOnSelectionChanged;
                _curves = null;
            }
        }
    }
}
