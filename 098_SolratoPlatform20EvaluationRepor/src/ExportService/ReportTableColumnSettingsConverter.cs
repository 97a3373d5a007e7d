/*
 * Maps a value format type onto report column settings. Text becomes a String column, each of the
 * nine numeric formats becomes a Number column with a converted number format, and anything else
 * throws.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    internal static class ReportTableColumnSettingsConverter
    {
        public static ReportTableColumnSettings ToReportDataColumnSettings(ValueFormatType valueFormatType)
        {
            switch (valueFormatType)
            {
                case ValueFormatType.Text:
                    return new ReportTableColumnSettings(ReportTableColumnType.String, ReportNumberFormat.NotANumber);
                                case ValueFormatType.NoRounding:
                case ValueFormatType.NoDecimals:
                case ValueFormatType.OneDecimal:
                case ValueFormatType.TwoDecimals:
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                    // The number format comes from MapByName applied to the value format type, so
                    // only the formats listed here reach that conversion.
                    return new ReportTableColumnSettings(ReportTableColumnType.Number, valueFormatType.MapByName<ReportNumberFormat>());
                default:
                    // Any other value, including an undefined integer cast to the enum, throws
                    // ArgumentOutOfRangeException naming the parameter.
                    throw new ArgumentOutOfRangeException("valueFormatType", valueFormatType, null);
            }
        }
    }
}
