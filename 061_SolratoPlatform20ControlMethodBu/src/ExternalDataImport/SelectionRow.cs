/*
 * Presents one row of imported table data to a data grid. Cell text and cell callbacks are looked
 * up by column index, and the include flag writes straight through to the underlying row. The
 * constructor registers this object as the row's callback, so header changes in the row come back
 * here as IsHeaderRow notifications. Changing the include flag raises a property notification,
 * then the RowIsIncludedChanged event, then the optional ISelectionRowUpdated callback, in that
 * order.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class SelectionRow : PropertyChangedNotifier, IImportDataGridCellViewModelRowCallback, ITableDataRowCallback
    {
        private readonly TableDataRow _rowData;
        private readonly ISelectionRowUpdated _updated;

        public SelectionRow(TableDataRow rowData, ISelectionRowUpdated updated)
        {
            // A null row throws here; a null updated listener is allowed and simply skipped.
            _rowData = rowData ?? throw new ArgumentNullException(nameof(rowData));
            _rowData.UpdateCallback(this);
            _updated = updated;
        }

        public bool RowIsIncluded
        {
            get => _rowData.IsIncluded;
            set
            {
                // Returning early when the value is unchanged keeps the notification, the event
                // and the callback from firing for a no-op set.
                if (_rowData.IsIncluded == value)
                    return;

                _rowData.IsIncluded = value;
                RaisePropertyChanged(() => RowIsIncluded);
                OnRowIsIncludedChanged();
                _updated?.RowIsIncludedUpdated(value);
            }
        }

        public event EventHandler RowIsIncludedChanged;
        public bool IsHeaderRow => _rowData.IsHeaderRow;

        /// <summary>
        /// columnIndex must lie within the row's Cells.
        /// </summary>
        public string Content(int columnIndex)
        {
            return _rowData.Cells[columnIndex].Value;
        }

        public IImportDataGridCellModelCallback CellModelCallback(int columnIndex)
        {
            return _rowData.Cells[columnIndex];
        }

        private void OnRowIsIncludedChanged()
        {
            RowIsIncludedChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Raises only the notification, so bindings re-read IsHeaderRow from the row data.
        /// </summary>
        public void IsHeaderRowUpdated()
        {
            RaisePropertyChanged(() => IsHeaderRow);
        }
    }
}
