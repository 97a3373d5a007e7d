/*
 * Maps a value format type to the settings of an exported spreadsheet data column. Each format
 * type listed below gives a number column, and any other format type gives a string column.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services;

internal static class ColumnSettingsConverter
{
    /// <summary>
    /// Several format types share one result, so a new ValueFormatType member becomes a string
    /// column unless a case is added here.
    /// </summary>
    public static SpreadsheetDataColumnSettings ToDataColumnSettings(ValueFormatType valueFormatType)
    {
        switch (valueFormatType)
        {
            // These four fixed-point-or-scientific and scientific variants all give identical
            // number column settings, built from the integer overload.
            case ValueFormatType.ThreeDigitsFixedPointOrScientific:
            case ValueFormatType.ThreeDigitsAlwaysScientific:
            case ValueFormatType.FourDigitsFixedPointOrScientific:
            case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 11);
            // NoRounding and OneDecimal both map to number columns, but OneDecimal is given the
            // explicit format "0.0" while NoRounding is given the number 1.
            case ValueFormatType.NoRounding:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 1);
            case ValueFormatType.OneDecimal:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, "0.0");
            // TwoDecimals and TwoDigitsMaxTwoDecimalsAlwaysFixedPoint give the same settings, so
            // their spreadsheet columns are set up identically.
            case ValueFormatType.TwoDecimals:
            case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 2);
            case ValueFormatType.NoDecimals:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.Number, 0);
            // Covers every format type not matched above, including members added to the enum
            // later.
            default:
                return new SpreadsheetDataColumnSettings(SpreadsheetDataColumnType.String, 49);
        }
    }
}
