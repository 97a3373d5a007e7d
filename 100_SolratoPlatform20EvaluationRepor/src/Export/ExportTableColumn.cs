/*
 * Describes one table column: header text, horizontal alignment, a function that turns a row into
 * cell text, and a width taken from a width provider. Fixed-width columns wrap their float in a
 * DefinedColumnWidthProvider, while shared-width columns are given the column set itself as
 * provider. All public constructors funnel into the private one, which only stores the values.
 */
using System;
using PdfExporter.API;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    internal class ExportTableColumn<TRow>
    {
        private readonly IColumnWidthProvider _widthProvider;

        internal ExportTableColumnType TableColumnType { get; }

        internal bool IsRowHeaderColumn => TableColumnType == ExportTableColumnType.RowHeader;

        internal string Header { get; }
        /// <summary>
        /// Read from the provider on every access and never stored. For a shared-width column it is
        /// recomputed from whatever columns the set holds at that moment.
        /// </summary>
        internal float Width => _widthProvider.ColumnWidth;
        internal bool IsDefinedWidth => _widthProvider.IsDefinedWidth;
        internal Func<TRow, string> CellValueProvider { get; }
        internal TableCellHorizontalAlign HorizontalAlign { get; }

        /// <summary>
        /// Used for shared-width columns, which are always of Normal type.
        /// </summary>
        internal ExportTableColumn(string header, IColumnWidthProvider widthProvider, Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign)
        : this(header, ExportTableColumnType.Normal, cellValueProvider, widthProvider, horizontalAlign)
        {
        }

        internal ExportTableColumn(string header, float width, Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign)
        : this(header, width, ExportTableColumnType.Normal, cellValueProvider, horizontalAlign)
        {
        }

        /// <summary>
        /// The only public overload that takes a column type; row header columns are created
        /// through it.
        /// </summary>
        internal ExportTableColumn(string header, float width, ExportTableColumnType tableColumnType, Func<TRow, string> cellValueProvider, TableCellHorizontalAlign horizontalAlign)
        : this(header, tableColumnType, cellValueProvider, new DefinedColumnWidthProvider(width), horizontalAlign)
        {
        }

        private ExportTableColumn(string header, ExportTableColumnType tableColumnType, Func<TRow, string> cellValueProvider, IColumnWidthProvider widthProvider, TableCellHorizontalAlign horizontalAlign)
        {
            TableColumnType = tableColumnType;
            Header = header;
            CellValueProvider = cellValueProvider;
            HorizontalAlign = horizontalAlign;
            _widthProvider = widthProvider;
        }

        internal string CellValue(TRow row)
        {
            // Runs the value function on every call, so the same row is re-evaluated for each cell
            // request.
            return CellValueProvider(row);
        }
    }
}
