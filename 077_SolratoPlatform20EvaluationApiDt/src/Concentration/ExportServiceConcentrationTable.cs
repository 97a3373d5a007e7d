/*
 * Exports the dashboard's concentration table as a grid of typed cells on an evaluation item.
 * Columns come from the table's concentration columns. Rows come from the visible rows, ordered by
 * the table's current column sorters. Each row carries its curve key and group key. Errors are
 * contained at two levels: a failing cell becomes a text cell holding the exception message, and
 * any other failure is reported in the returned result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Concentration
{
    internal static class ExportServiceConcentrationTable
    {
        internal const string ConcentrationTableName = "Concentration table";

        internal static EvaluationExportResult AddTable(EvaluationItem evalItem, ConcentrationViewModel viewModel)
        {
            // The result starts in its default state and only its error fields are changed, and
            // only on failure.
            var exportResult = new EvaluationExportResult();

            try
            {
                var dashboardTable = viewModel.DashboardTableViewModel.Table;
                // Materialized once so the same column sequence drives both the headers and each
                // row's cells, keeping them aligned.
                var concentrationColumns = dashboardTable.ConcentrationColumns.ToArray();

                var table = new Table(ConcentrationTableName);

                table.Grid.AddColumns(concentrationColumns.Select(CreateTableColumn));

                table.Grid.AddRows(GetRows(viewModel, concentrationColumns));

                // The table is attached only after columns and rows are built, so a failure leaves
                // no partial table on the item.
                evalItem.Tables.Add(table);
            }
            catch (Exception e)
            {
                // Any exception here, for example a group that is not a
                // ConcentrationThumbnailViewModel, is turned into a failed result with the message
                // as detail.
                exportResult.IsSuccess = false;
                exportResult.ErrorDescription = "Failed to add concentration table";
                exportResult.ErrorDescriptionDetailed = e.Message;
            }

            return exportResult;
        }

        private static TableColumn CreateTableColumn(ConcentrationColumnViewModel concentrationColumn)
        {
            // The column type and number format come from the column source's value format type,
            // the same type later used to format non-concentration cells.
            var tableColumnSettings = TableColumnSettingsConverter.ToTableColumnSettings(concentrationColumn.Model.Source.ValueFormatType);
            return new TableColumn(tableColumnSettings.ColumnType, tableColumnSettings.NumberFormat, concentrationColumn.MajorHeadingText, concentrationColumn.MinorHeadingText);
        }

        private static IEnumerable<TableRow> GetRows(ConcentrationViewModel viewModel, IReadOnlyCollection<ConcentrationColumnViewModel> concentrationColumns)
        {
            var tableModel = viewModel.DashboardTableViewModel.Table;
            var rows = new List<TableRow>();

            // Sorting wraps each point in a row view model, so the exported order follows the
            // table's active sort rather than the visible-row order.
            foreach (var point in SortPoints(tableModel.VisibleRows.Select(row => row.Point), viewModel))
            {
                var curveKey = point.CurveKey;

                var groups = viewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel.Groups.Cast<ConcentrationThumbnailViewModel>().ToList();
                // With exactly one thumbnail group every row takes that group's name. Otherwise
                // the group is looked up by curve key, and the key is null when no group matches.
                var groupKey = groups.Count == 1 ? groups.Single().GroupName : viewModel.Model.GroupingModel.GetGroup(curveKey)?.LongGroupKey;
                var tableRow = new TableRow { Id = curveKey.AsString(), CurveKey = curveKey.AsString(), GroupKey = groupKey };

                foreach (var concentrationColumn in concentrationColumns)
                {
                    // The per-cell catch keeps one failing column from dropping the row, and every
                    // row still gets one cell per column.
                    try
                    {
                        var cellValue = GetValue(concentrationColumn, point);

                        TableCellValue cellValueForTable;
                        if (cellValue is TableConcentrationValue tco)
                        {
                            // Concentration values are split into a number and a qualifier symbol,
                            // so a LessThan value of 5 becomes 5 with "<".
                            cellValueForTable = TableCellFactory.CreateCellValue(tco.NumericValue(), ConvertToSymbol(tco.ValueType));
                        }
                        else
                        {
                            var valueFormatType = concentrationColumn.Model.Source.ValueFormatType;
                            cellValueForTable = ExportServiceTableHelper.CreateCellValue(cellValue, valueFormatType);
                        }

                        tableRow.AddCell(cellValueForTable);
                    }
                    catch (Exception e)
                    {
                        // The error message is written as a text cell in place of the value, and
                        // the exception is also logged.
                        tableRow.AddCell(ExportServiceTableHelper.CreateCellValue(e.Message, ValueFormatType.Text));
                        Platform20.Common.ExceptionManagement.ExceptionManager.Instance.LogException(e);
                    }
                }

                rows.Add(tableRow);
            }

            return rows;
        }

        /// <summary>
        /// EqualTo and NotAvailable get no symbol; any value type not listed here throws, and the
        /// per-cell handler turns that into an error cell.
        /// </summary>
        private static string ConvertToSymbol(ConcentrationValueType valueType)
        {
            switch (valueType)
            {
                case ConcentrationValueType.EqualTo:
                case ConcentrationValueType.NotAvailable:
                    return string.Empty;
                case ConcentrationValueType.LessThan:
                    return "<";
                case ConcentrationValueType.GreaterThan:
                    return ">";
                default:
                    throw new ArgumentOutOfRangeException(nameof(valueType), valueType, null);
            }
        }

        private static IComparable GetValue(ConcentrationColumnViewModel concentrationColumn, PointModel point)
        {
            // The column's provider is applied to the point's curve, so all columns of a row read
            // from the same curve.
            var val = concentrationColumn.Model.CellValueProvider(point.Curve);

            // A calibration table value is exported as its text
            if (val is TableCalibrationValue tcv)
            {
                return tcv.ToString();
            }
            // Use a display name for a control data model type
            if (val is ControlDataModelType cc)
            {
                return EnumDisplayNames.ToDisplayName(cc);
            }
            return val;
        }

        private static IEnumerable<PointModel> SortPoints(IEnumerable<PointModel> points, ConcentrationViewModel viewModel)
        {
            // The comparer is built from the table's column sorters and compares row view models,
            // which is why points are wrapped before ordering.
            var comparer = new ComparerWrapper<ConcentrationRowViewModel>(viewModel.DashboardTableViewModel.Table.TableColumnSorters);
            // OrderBy is a stable sort, so rows that compare equal keep their visible order. The
            // sort runs only when GetRows enumerates the result.
            return points.Select(p => new ConcentrationRowViewModel(p)).OrderBy(c => c, comparer).Select(p => p.Point);
        }
    }
}
