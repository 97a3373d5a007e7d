using System.Collections.Generic;
using System.Linq;
using PdfExporter.API;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    /// <summary>
    /// Specification for set of columns in report tool tables. Contains the logic to determine the actual width of a column in the table, 
    /// given the specified column width(s) and the size of the actual table.
    /// </summary>
    /// <typeparam name="TRow">Type of the rows in the table</typeparam>
    internal class ExportTableColumns<TRow> : IColumnWidthProvider
    {
        /// <summary>
        /// Page width and margins use one unit; defined column widths must use the same unit, since
        /// they are subtracted from it.
        /// </summary>
        private readonly float _pageWidth;
        private readonly float _leftMargin;
        private readonly float _rightMargin;
        private readonly List<ExportTableColumn<TRow>> _tableColumns;

        internal IEnumerable<ExportTableColumn<TRow>> Columns => _tableColumns;

        internal ExportTableColumns(float pageWidth, float leftMargin, float rightMargin)
        {
            _tableColumns = new List<ExportTableColumn<TRow>>();
            _pageWidth = pageWidth;
            _leftMargin = leftMargin;
            _rightMargin = rightMargin;
        }

        /// <summary>
        /// Add column that will share available width evenly with all other columns
        /// </summary>
        internal ExportTableColumn<TRow> AddAvailableWidthColumn(string header, System.Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign = TableCellHorizontalAlign.Left)
        {
            // The set passes itself as width provider, so this column's width is worked out when
            // it is read, from whatever columns exist then.
            var c = new ExportTableColumn<TRow>(header, this, cellValueProvider, horizontalAlign);
            _tableColumns.Add(c);
            return c;
        }

        /// <summary>
        /// Add column that has specified width in the table
        /// </summary>
        internal ExportTableColumn<TRow> AddColumn(string header, float width, System.Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign = TableCellHorizontalAlign.Left)
        {
            var c = new ExportTableColumn<TRow>(header, width, cellValueProvider, horizontalAlign);
            _tableColumns.Add(c);
            return c;
        }

        /// <summary>
        /// Add column for header column in the table, e.g. channel number or sensorgram type. Has specified width
        /// </summary>
        internal ExportTableColumn<TRow> AddRowHeaderColumn(string header, float width, System.Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign = TableCellHorizontalAlign.Left)
        {
            var c = new ExportTableColumn<TRow>(header, width, ExportTableColumnType.RowHeader, cellValueProvider, horizontalAlign);
            _tableColumns.Add(c);
            return c;
        }

        /// <summary>
        /// Columns backed by this provider report false here, which keeps them out of the
        /// defined-width sum below.
        /// </summary>
        bool IColumnWidthProvider.IsDefinedWidth => false;

        float IColumnWidthProvider.ColumnWidth => AvailableColumnWidth();

        private float AvailableColumnWidth()
        {
            int totalColumns = _tableColumns.Count();
            int definedColumns = _tableColumns.Count(c => c.IsDefinedWidth);
            float totalDefinedWidth = _tableColumns.Where(c => c.IsDefinedWidth).Sum(d => d.Width);

            // Example: page 600, margins 50 and 50, defined widths 100 and 60, two shared columns:
            // (600 - 100 - 160) / 2 = 170 each. When no shared column exists the divisor is zero,
            // and float division returns infinity or NaN instead of throwing.
            return (_pageWidth - _leftMargin - _rightMargin - totalDefinedWidth) / (totalColumns - definedColumns);
        }
    }
}
