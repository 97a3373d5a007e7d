using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;

/// <summary>
/// Maps a value format to the number or text column settings used in the spreadsheet export.
/// </summary>
internal static class ColumnSettingsConverter
{
    public static SpreadsheetDataColumnSettings ToDataColumnSettings(ValueFormatType valueFormatType)
    {
        // Any format not listed, including ones added later, falls back to a string column rather
        // than failing.
        switch (valueFormatType)
        {
            case ValueFormatType.SignificantFigure:
            case ValueFormatType.Response:
            case ValueFormatType.Fit:
            case ValueFormatType.GofEvaluationValue:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 11);
            // TimeGeneral and Time both map to number columns, but Time is given the explicit
            // format "0.0" while TimeGeneral is given the number 1.
            case ValueFormatType.TimeGeneral:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 1);
            case ValueFormatType.Time:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, "0.0");
            case ValueFormatType.Resource:
            case ValueFormatType.ResponseAsPercentage:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 2);
            case ValueFormatType.Integer:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 0);
            default:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.String, 49);
        }
    }
}
