/*
 * Holds a column's spreadsheet data type and one format, either a built-in number or a custom
 * string. The format not given keeps its default, 0 or null, and callers test CustomFormat for
 * null to choose between them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class SpreadsheetDataColumnSettings
    {
        public SpreadsheetDataColumnType DataType { get; }
        public int BuiltInFormat { get; }
        public string CustomFormat { get; }

        public SpreadsheetDataColumnSettings(SpreadsheetDataColumnType dataType, int builtInFormat)
        {
            DataType = dataType;
            BuiltInFormat = builtInFormat;
        }

        public SpreadsheetDataColumnSettings(SpreadsheetDataColumnType dataType, string customFormat)
        {
            DataType = dataType;
            CustomFormat = customFormat;
        }
    }
}
