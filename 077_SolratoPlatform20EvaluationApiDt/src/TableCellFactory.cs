/*
 * Wraps single values as TableCellValue objects for export tables, with one overload per value
 * kind. Each overload sets ValueType to the tag that matches the one value field it fills, so
 * readers can tell which field holds the data.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    public static class TableCellFactory
    {
        public static TableCellValue CreateCellValue(string value)
        {
            return new TableCellValue
            {
                ValueType = EnumDataConverter.ToEnumData(TableCellValueType.Text),
                ValueText = new TableCellValueText(value)
            };
        }

        /// <summary>
        /// Nullable inputs are passed to the cell wrappers unchanged.
        /// </summary>
        public static TableCellValue CreateCellValue(int? value)
        {
            return new TableCellValue
            {
                ValueType = EnumDataConverter.ToEnumData(TableCellValueType.Integer),
                ValueInt = new TableCellValueInt(value)
            };
        }

        public static TableCellValue CreateCellValue(double? value)
        {
            return new TableCellValue
            {
                ValueType = EnumDataConverter.ToEnumData(TableCellValueType.Double),
                ValueDouble = TableCellValueDouble.CreateApiTableCellValueDouble(value)
            };
        }

        /// <summary>
        /// The float is first widened to double through
        /// FloatConverter.ConvertToDoubleKeepPrecision, and that double is stored together with the
        /// symbol as DoubleWithSymbol.
        /// </summary>
        public static TableCellValue CreateCellValue(float? value, string symbol)
        {
            var convertToDoubleKeepPrecision = FloatConverter.ConvertToDoubleKeepPrecision(value);

            return new TableCellValue
            {
                ValueType = EnumDataConverter.ToEnumData(TableCellValueType.DoubleWithSymbol),
                ValueDoubleWithSymbol = 
                    TableCellValueDoubleWithSymbol.CreateApiTableCellValueDoubleWithSymbol(convertToDoubleKeepPrecision, symbol)
            };
        }
    }
}
