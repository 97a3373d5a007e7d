/*
 * Derives table column settings from a value format. TableColumnSettings pairs a column type with
 * a number format, and its constructor enforces that only Number columns may carry a format other
 * than NotANumber. The converter maps Text to a String column and the nine numeric formats to
 * Number columns, with the NumberFormat converted from the ValueFormatType by MapByName.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    public class TableColumnSettings
    {
        public TableColumnSettings(TableColumnType columnType, NumberFormat numberFormat)
        {
            // Example: (String, NotANumber) passes and (String, TwoDecimals) throws
            // ArgumentException. A Number column accepts any format, including NotANumber.
            if (columnType != TableColumnType.Number && numberFormat != NumberFormat.NotANumber)
            {
                throw new ArgumentException("Column types other than Number must set ReportNumberFormat.NotANumber.");
            }
            ColumnType = columnType;
            NumberFormat = numberFormat;
        }

        public TableColumnType ColumnType { get; }

        public NumberFormat NumberFormat { get; }
    }

    internal static class TableColumnSettingsConverter
    {
        public static TableColumnSettings ToTableColumnSettings(ValueFormatType valueFormatType)
        {
            switch (valueFormatType)
            {
                case ValueFormatType.Text:
                    return new TableColumnSettings(TableColumnType.String, NumberFormat.NotANumber);
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                case ValueFormatType.NoDecimals:
                case ValueFormatType.OneDecimal:
                case ValueFormatType.TwoDecimals:
                case ValueFormatType.NoRounding:
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                    return new TableColumnSettings(TableColumnType.Number, valueFormatType.MapByName<NumberFormat>());
                // Any other ValueFormatType value throws ArgumentOutOfRangeException instead of
                // getting a default column.
                default:
                    throw new ArgumentOutOfRangeException(nameof(valueFormatType), valueFormatType, null);
            }
        }
    }
}
