/*
 * Table of columns and rows whose Add methods check input: columns and rows must not be null, and
 * every row must have exactly as many cells as there are columns at that moment. So columns have
 * to be added before rows, and lists changed directly or afterwards are not rechecked.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    [KnownType(typeof(ReportTableColumn))]
    [KnownType(typeof(ReportTableCellValue[]))]
    public class ReportTableGrid
    {
        [DataMember]
        public List<ReportTableColumn> Columns { get; set; } = new List<ReportTableColumn>();

        [DataMember]
        public List<ReportTableRow> Rows { get; set; } = new List<ReportTableRow>();

        public void AddColumn(ReportTableColumn column)
        {
            if (column == null)
            {
                throw new ArgumentNullException(nameof(column));
            }

            Columns.Add(column);
        }

        public void AddColumns(IEnumerable<ReportTableColumn> columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            // Adds one at a time, so a null element throws after earlier columns have already been
            // added.
            foreach (ReportTableColumn column in columns)
            {
                AddColumn(column);
            }
        }

        /// <summary>
        /// The params array is cast to the enumerable overload; a null array therefore throws
        /// ArgumentNullException there.
        /// </summary>
        public void AddColumns(params ReportTableColumn[] columns) => AddColumns((IEnumerable<ReportTableColumn>)columns);

        public void AddRow(ReportTableRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }

            // Example: with three columns, a row of two cells throws ArgumentException and is not
            // added.
            if (row.RowCells.Count != Columns.Count)
            {
                throw new ArgumentException("Invalid number of columns.", nameof(row));
            }

            Rows.Add(row);
        }

        public void AddRows(IEnumerable<ReportTableRow> rows)
        {
            if (rows == null)
            {
                throw new ArgumentNullException(nameof(rows));
            }

            foreach (ReportTableRow row in rows)
            {
                AddRow(row);
            }
        }
    }
}
