/*
 * Pairs a column set with row objects and exposes them as a grid in which row 0 is the header.
 * Each cell's text comes from the column header or from the column's value function applied to a
 * row.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    internal class ExportTable<TRow>
    {
        internal ExportTableColumns<TRow> TableColumns { get; }

        internal IEnumerable<TRow> TableRows { get; }

        /// <summary>
        /// Adds one for the header row; the rows sequence is enumerated again on every read.
        /// </summary>
        internal int RowCount => TableRows.Count() + 1;

        internal ExportTable(ExportTableColumns<TRow> tableColumns, IEnumerable<TRow> tableRows)
        {
            TableColumns = tableColumns;
            TableRows = tableRows;
        }

        internal string GetValue(int row, int column)
        {
            var c = TableColumns.Columns.ElementAt(column);

            // Row 0 is the header, data rows starts at 1
            if (row == 0)
            {
                return c.Header;
            }

            // ElementAt walks the sequence, so row 1 maps to the first data row. An index past the
            // end throws ArgumentOutOfRangeException.
            var r = TableRows.ElementAt(row - 1);
            return c.CellValue(r);
        }
    }
}
