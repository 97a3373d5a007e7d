/*
 * Immutable pairing of a report column's type and number format, validated once in the
 * constructor.
 */
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    public class ReportTableColumnSettings
    {
        public ReportTableColumnType ColumnType { get; }
        public ReportNumberFormat NumberFormat { get; }

        public ReportTableColumnSettings(ReportTableColumnType columnType, ReportNumberFormat numberFormat)
        {
            // Any type other than Number combined with a real number format throws; a Number
            // column with NotANumber is still accepted.
            if (columnType != ReportTableColumnType.Number && numberFormat != ReportNumberFormat.NotANumber)
            {
                throw new ArgumentException("Column types other than Number must set ReportNumberFormat.NotANumber.");
            }
            ColumnType = columnType;
            NumberFormat = numberFormat;
        }
    }
}
