/*
 * Groups the cells of one imported table row. Changing IsIncluded or IsHeaderRow copies the new
 * value to every cell, and a header change also notifies the registered callback. The constructor
 * marks the row and all its cells as included.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class TableDataRow
    {
        private ITableDataRowCallback _callback;
        private List<TableDataCell> _cells;
        private bool _isIncluded;
        private bool _isHeaderRow;

        /// <summary>
        /// Each read wraps the internal list in a new read-only view, so callers can see changes
        /// but cannot add or remove cells.
        /// </summary>
        public IReadOnlyList<TableDataCell> Cells => new ReadOnlyCollection<TableDataCell>(_cells);

        public bool IsIncluded
        {
            get { return _isIncluded; }
            set
            {
                // Skipping unchanged values avoids rewriting every cell. For IsHeaderRow it also
                // avoids a redundant callback.
                if(value == _isIncluded)
                {
                    return;
                }

                _isIncluded = value;
                _cells.ForEach(cell => { cell.IsIncluded = value; });
            }
        }

        public bool IsHeaderRow
        {
            get { return _isHeaderRow; }
            set
            {
                if(value == _isHeaderRow)
                {
                    return;
                }

                _isHeaderRow = value;
                _cells.ForEach(cell => { cell.IsHeaderCell = value; });

                if(_callback != null)
                {
                    _callback.IsHeaderRowUpdated();
                }
            }
        }

        public void UpdateCallback(ITableDataRowCallback callback)
        {
            _callback = callback;
        }

        public TableDataRow(List<TableDataCell> cells)
        {
            _cells = cells;
            // The field starts false, so this assignment runs the setter and marks every cell as
            // included too.
            IsIncluded = true;
        }
    }
}
