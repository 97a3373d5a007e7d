/*
 * Builds export tables from curves. It creates one column per curve point source and one row per
 * curve. Columns and cells are both produced by walking the point-source list in order, so passing
 * the same list to CreateTableColumns and GetRows keeps each cell under its column. Each source's
 * ValueFormatType selects between text, decimal and whole-number cell creation. A source that
 * fails for a curve still yields a text cell holding the error message, so every row has exactly
 * one cell per source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    internal static class ExportServiceTableHelper
    {
        /// <summary>
        /// Picks the cell conversion from the format type, not from the runtime type of the value.
        /// All rounding or digit formats share the decimal path, and only NoDecimals takes the
        /// integer path.
        /// </summary>
        internal static TableCellValue CreateCellValue(IComparable value, ValueFormatType type)
        {
            switch (type)
            {
                case ValueFormatType.Text:
                    // A null value passes through as a null string rather than throwing.
                    return TableCellFactory.CreateCellValue(value?.ToString());
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                case ValueFormatType.OneDecimal:
                case ValueFormatType.TwoDecimals:
                case ValueFormatType.NoRounding:
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                    // These formats differ only in the number format attached to the column, so
                    // the value itself is stored unrounded here.
                    return GetCellValueForDecimal(value);
               // Whole numbers.
               case ValueFormatType.NoDecimals:
                    return GetCellValueForInterger(value);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// ToArray evaluates the column list eagerly, so each source's settings and headings are
        /// looked up once, in the same order GetRows adds cells.
        /// </summary>
        public static IEnumerable<TableColumn> CreateTableColumns(IEnumerable<ICurvePointSource> curvePointSources,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            return curvePointSources.Select(pointSource =>
            {
                return CreateReportTableColumn(pointSource, sensorgramCurvePointSourceDisplayName);
            }).ToArray();
        }

        private static TableColumn CreateReportTableColumn(ICurvePointSource curvePointSource,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            TableColumnSettings tableColumnSettings = TableColumnSettingsConverter.ToTableColumnSettings(curvePointSource.ValueFormatType);
            string mainColumnHeading = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            string subColumnHeading = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);
            TableColumn column = new TableColumn(tableColumnSettings.ColumnType, tableColumnSettings.NumberFormat, mainColumnHeading, subColumnHeading);
            return column;
        }

        /// <summary>
        /// Reuses GetRows with a one-element array. GetRows yields exactly one row per curve, so
        /// First always finds that row.
        /// </summary>
        public static TableRow GetRow(string groupKey, ICurveModel curve, List<ICurvePointSource> curvePointSources)
        {
            IEnumerable<TableRow> rows = GetRows(groupKey, new[] { curve }, curvePointSources);
            TableRow row = rows.First();
            return row;
        }

        public static IEnumerable<TableRow> GetRows(string groupKey, IEnumerable<ICurveModel> sortedCurves,
            List<ICurvePointSource> curvePointSources)
        {
            List<TableRow> rows = new List<TableRow>();
            foreach (ICurveModel aCurve in sortedCurves)
            {
                // The curve key string serves as both row Id and CurveKey; every row from one call
                // shares the same GroupKey.
                var key = aCurve.CurveKey.AsString();
                TableRow tableRow = new TableRow { Id = key, CurveKey = key, GroupKey = groupKey };
                foreach (ICurvePointSource curvePointSource in curvePointSources)
                {
                    try
                    {
                        object curvePointSourceValue = curvePointSource.ValueFor(aCurve);
                        ValueFormatType valueFormatType = curvePointSource.ValueFormatType;

                        // Values from InjectVariableSource are converted to their column
                        // representation before formatting.
                        if (curvePointSource is InjectVariableSource)
                        {
                            curvePointSourceValue = InjectColumnValueConverter.ConvertToColumnValue((IComparable)curvePointSourceValue);
                        }
                        // The value is cast to IComparable; a value that does not implement it
                        // throws InvalidCastException, which is handled by the catch below.
                        tableRow.AddCell(CreateCellValue((IComparable)curvePointSourceValue, valueFormatType));
                    }
                    catch (Exception e)
                    {
                        // Writing the message as a text cell instead of skipping the cell keeps
                        // the row's cell count equal to the column count; the exception is also
                        // logged.
                        tableRow.AddCell(CreateCellValue(e.Message, ValueFormatType.Text));
                        ExceptionManager.Instance.LogException(e);
                    }
                }

                rows.Add(tableRow);
            }

            return rows;
        }

        private static TableCellValue GetCellValueForInterger(IComparable value)
        {
            switch (value)
            {
                case short shortValue:
                    return TableCellFactory.CreateCellValue(shortValue);
                case float floatValue:
                    // NaN becomes a null cell. Other values go through Math.Round, whose default
                    // midpoint rule rounds to even, so 2.5 gives 2 and 3.5 gives 4 before the int
                    // cast.
                    var floatValueRounded = double.IsNaN(floatValue) ? (float?)(null) : (float)Math.Round(floatValue);
                    return TableCellFactory.CreateCellValue(floatValueRounded != null ? (int) floatValueRounded : null);
                case double doubleValue:
                    var doubleValueRounded = double.IsNaN(doubleValue) ? (double?) (null) : Math.Round(doubleValue);
                    return TableCellFactory.CreateCellValue(doubleValueRounded != null ? (int)doubleValueRounded : null);
                default:
                    // This is an unboxing cast, so it succeeds only for a boxed int or null; for
                    // example a long or a string throws InvalidCastException, which GetRows turns
                    // into an error cell.
                    return TableCellFactory.CreateCellValue((int?)value);
            }
        }
        private static TableCellValue GetCellValueForDecimal(IComparable value)
        {
            switch (value)
            {
                case short shortValue:
                    return TableCellFactory.CreateCellValue(shortValue);
                case float floatValue:
                    // Passing through decimal keeps at most seven significant digits, so 0.1f
                    // exports as 0.1 rather than 0.100000001490116. A NaN or infinite float throws
                    // OverflowException on this conversion.
                    return TableCellFactory.CreateCellValue((double)(decimal)floatValue);
                case double doubleValue: 
                    // Doubles pass through unchanged, including NaN and infinities.
                    return TableCellFactory.CreateCellValue(doubleValue);
                default:
                    return TableCellFactory.CreateCellValue((int?)value);
            }
        }
    }
}
