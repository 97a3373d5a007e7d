/*
 * Builds the table part of a report: one column per curve point source, and one row per curve with
 * one cell per source in the same order, so columns and cells line up. Each cell value is taken
 * from its source, converted first when the source is an inject-variable source, and wrapped by
 * CreateCellValue in a text, integer or double cell according to the source's format type. If
 * reading or converting a value fails, that cell holds the exception message as text and the
 * exception is logged. The row keeps its full width and the remaining cells are still filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    /// <summary>
    /// Holds the logic for producing report table columns, rows and cell values.
    /// </summary>
    internal static class ReportExportServiceTableHelper
    {
        #region Internal Methods

        /// <summary>
        /// Text formats store the value's string, or null when the value is null. Every numeric
        /// format except NoDecimals keeps Int16 values as integers and stores anything else as a
        /// nullable double; a boxed value of any other type throws InvalidCastException. Unlisted
        /// format types throw ArgumentOutOfRangeException.
        /// </summary>
        internal static ReportTableCellValue CreateCellValue(IComparable value, ValueFormatType type)
        {
            switch (type)
            {
                case ValueFormatType.Text:
                    return new ReportTableCellValueText(value?.ToString());
                                case ValueFormatType.NoRounding:
                case ValueFormatType.OneDecimal:
                case ValueFormatType.TwoDecimals:
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                    if (value is Int16 shortValue)
                    {
                        return new ReportTableCellValueInt(shortValue);
                    }

                    if (value is float floatValue)
                    {
                        // The float goes through decimal so it keeps its short decimal form: 0.1f
                        // becomes 0.1 rather than 0.10000000149011612.
                        return new ReportTableCellValueDouble((double) (decimal) floatValue);
                    }

                    return new ReportTableCellValueDouble((double?) value);
                // NoDecimals rounds to whole numbers. Floats and doubles go through Math.Round,
                // which rounds halves to even (2.5 gives 2, 3.5 gives 4), and NaN becomes a null
                // integer cell.
                case ValueFormatType.NoDecimals:
                    if (value is Int16 shortVal)
                    {
                        return new ReportTableCellValueInt(shortVal);
                    }

                    if (value is float floatVal)
                    {
                        float? roundedValue = float.IsNaN((float) floatVal) ? new float?() : new float?((float) Math.Round((double) floatVal));
                        return new ReportTableCellValueInt((int?) roundedValue);
                    }

                    if (value is double doubleVal)
                    {
                        var valueD = double.IsNaN(doubleVal) ? new double?() : new double?(Math.Round(doubleVal));
                        return new ReportTableCellValueInt((int?) valueD);
                    }
                    // Any other value is unboxed as a nullable int, so null gives an empty integer
                    // cell.
                    return new ReportTableCellValueInt((int?) value);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Materialized with ToArray, so the columns are built once, in source order.
        /// </summary>
        public static IEnumerable<ReportTableColumn> CreateReportTableColumns(IEnumerable<ICurvePointSource> curvePointSources, ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            return curvePointSources
                .Select(pointSource => CreateReportTableColumn(pointSource, sensorgramCurvePointSourceDisplayName))
                .ToArray();
        }

        /// <summary>
        /// The source's format type decides the column type and number format; the display-name
        /// provider supplies the major and minor headings.
        /// </summary>
        private static ReportTableColumn CreateReportTableColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            var columnSettings = ReportTableColumnSettingsConverter.ToReportDataColumnSettings(curvePointSource.ValueFormatType);
            string major = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            string minor = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);

            return new ReportTableColumn(columnSettings.ColumnType, columnSettings.NumberFormat, major, minor);
        }

        /// <summary>
        /// Rows follow the order of sortedCurves, and each row's Id is the curve key string.
        /// </summary>
        public static IEnumerable<ReportTableRow> GetRows(IEnumerable<ICurveModel> sortedCurves, List<ICurvePointSource> curvePointSources)
        {
            var result = new List<ReportTableRow>();

            foreach (var curve in sortedCurves)
            {
                var row = new ReportTableRow {Id = curve.CurveKey.AsString()};

                foreach (var curvePointSource in curvePointSources)
                {
                    try
                    {
                        object value = curvePointSource.ValueFor(curve);
                        var format = curvePointSource.ValueFormatType;

                        // Inject-variable values are converted before formatting. The result is
                        // cast to IComparable and must implement it.
                        if (curvePointSource is InjectVariableSource)
                        {
                            value = InjectColumnValueConverter.ConvertToColumnValue((IComparable) value);
                        }

                        row.AddCell(CreateCellValue((IComparable) value, format));
                    }
                    catch (Exception e)
                    {
                        // Any exception becomes a text cell holding its message, so the cell count
                        // per row still matches the columns. The exception is then logged.
                        row.AddCell(CreateCellValue(e.Message, ValueFormatType.Text));
                        Common.ExceptionManagement.ExceptionManager.Instance.LogException(e);
                    }
                }

                result.Add(row);
            }
            return result;
        }

        #endregion
    }
}
