using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    /// <summary>
    /// Tabular data for a report point table; each row's values line up with Columns by position,
    /// so a row's length should match the column count.
    /// </summary>
    public class ReportPointTableModel
    {
        public IReadOnlyCollection<ReportPointTableColumn> Columns { get; }

        /// <summary>
        /// Rows are kept as object arrays, so a cell holds whatever value the caller passed in,
        /// with no typing beyond its column's format.
        /// </summary>
        public IReadOnlyCollection<object[]> Rows { get; }

        // Intentionally internal so the class is not constructed outside
        // the Evaluation.EvaluationManagement assembly.
        internal ReportPointTableModel(
            IReadOnlyCollection<ReportPointTableColumn> columns,
            IReadOnlyCollection<object[]> rows)
        {
            Columns = columns;
            Rows = rows;
        }
    }

    /// <summary>
    /// Describes one column of a report point table: its header text and how its values are
    /// formatted.
    /// </summary>
    public class ReportPointTableColumn
    {
        public string Header { get; }

        public ValueFormatType ValueFormatType { get; }

        // Intentionally internal so the class is not constructed outside
        // the Evaluation.EvaluationManagement assembly.
        internal ReportPointTableColumn(string header, ValueFormatType valueFormatType)
        {
            Header = header;
            ValueFormatType = valueFormatType;
        }
    }
}
