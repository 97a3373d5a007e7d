/*
 * Builds the "Plot table" of an evaluation item from a plot view model. It makes one column per
 * source in the table model's current columns and one row per exported curve. AddTable first
 * collects the curves to export so it can choose the concentration unit for the headings, then
 * builds the columns, then the rows. Cells line up with columns because both are built from one
 * shared list of point sources. Curves are taken group by group, filtered by the marker model
 * unless excluded data is shown, and then reordered by the plot table's column sorters. Any
 * exception while building the table is returned as a failed result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using ExportServiceSensorgramTable = Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram.ExportServiceSensorgramTable;
using TableColumn = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables.TableColumn;
using Table = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables.Table;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
    /// <summary>
    /// Plot table export service
    /// </summary>
    internal static class ExportServicePlotTable
    {
        internal const string PlotTableName = "Plot table";

        internal static EvaluationExportResult AddTable(EvaluationItem evalItem, PlotViewModel viewModel, ICollection<PlotCurveGroupModel> sortedCurveGroups)
        {
            // Only the catch block below changes this result.
            var exportResult = new EvaluationExportResult();
            try
            {
                var currentTable = new Table(PlotTableName);

                // The adjustment response type and the concentration unit together feed the column
                // heading texts.
                var adjustmentResponseType = viewModel.Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType;

                // The concentration unit is taken only from curves that will actually be exported.
                var sensorgramCurvePointSourceDisplayName =
                    new PlotCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(CurvesToExport(viewModel, sortedCurveGroups).Select(c => c.CurveModel)), adjustmentResponseType);

                var allColumns = new List<TableColumn>();
                // The list is materialised once and passed to both the column and the row
                // builders, so cell N of every row belongs to column N.
                var curvePointSources = GetCurvePointSources(viewModel).ToList();
                allColumns.AddRange(CreateTableColumns(curvePointSources, sensorgramCurvePointSourceDisplayName));

                currentTable.Grid.AddColumns(allColumns);
                var rows = GetRows(viewModel, curvePointSources, sortedCurveGroups);
                currentTable.Grid.AddRows(rows);
                // The table is attached to the item only after its grid is complete, so a failure
                // leaves the item without a plot table.
                evalItem.Tables.Add(currentTable);
            }
            catch (Exception e)
            {
                exportResult.IsSuccess = false;
                exportResult.ErrorDescription = "Failed to add plot table";
                // Only the exception message is kept as the detail text.
                exportResult.ErrorDescriptionDetailed = e.Message;
            }

            return exportResult;
        }
        
        private static IEnumerable<TableColumn> CreateTableColumns(IEnumerable<ICurvePointSource> curvePointSources,  ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            return curvePointSources
                .Select(pointSource => CreateTableColumn(pointSource, sensorgramCurvePointSourceDisplayName))
                .ToArray();
        }

        private static TableColumn CreateTableColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            // The column type and number format follow the source's value format type, and both
            // headings come from the display names.
            var columnSettings = TableColumnSettingsConverter.ToTableColumnSettings(curvePointSource.ValueFormatType);
            var majorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            var minorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);

            return new Insight.Api.Current.Evaluation.DataTransferObjects.Tables.TableColumn(columnSettings.ColumnType, columnSettings.NumberFormat, majorColumnHeading, minorColumnHeading);
        }

        private static IEnumerable<ICurvePointSource> GetCurvePointSources(PlotViewModel viewModel)
        {
            // Column order is the order of the table model's current columns.
            return viewModel.Model.TableModel.CurrentColumns.Select(c => c.Source);
        }

        private static IEnumerable<TableRow> GetRows(PlotViewModel viewModel, List<ICurvePointSource> curvePointSources, IEnumerable<PlotCurveGroupModel> sortedCurveGroups)
        {
            var rows = new List<TableRow>();
            // CurvesToExport runs again here, separately from the unit lookup in AddTable.
            var sortedCurves = SortCurves(CurvesToExport(viewModel, sortedCurveGroups), viewModel);
            foreach (var curveWithGroupKey in sortedCurves)
            {
                // The curve key string serves as both the row Id and the CurveKey.
                var rowId = curveWithGroupKey.CurveModel.CurveKey.AsString();
                var newRow = new TableRow
                {
                    Id = rowId,
                    CurveKey = rowId,
                    GroupKey = curveWithGroupKey.GroupKey
                };

                foreach (var curvePointSource in curvePointSources)
                {
                    // The try wraps each cell, so a failing source costs one cell and not the
                    // whole row. The catch still adds a cell, which keeps the cell count equal to
                    // the column count.
                    try
                    {
                        var cellValue = curvePointSource.ValueFor(curveWithGroupKey.CurveModel);
                        var valueFormatType = curvePointSource.ValueFormatType;

                        if (curvePointSource is InjectVariableSource injVarsource)
                        {
                            // Inject-variable values go through the converter before formatting. A
                            // non-null value that is not IComparable throws here and is handled by
                            // the catch.
                            cellValue = InjectColumnValueConverter.ConvertToColumnValue((IComparable) cellValue);
                        }

                        newRow.AddCell(ExportServiceTableHelper.CreateCellValue((IComparable)cellValue, valueFormatType));
                    }
                    catch (Exception ex)
                    {
                        // The failed cell shows the exception message as text, and the exception
                        // is also logged.
                        newRow.AddCell(ExportServiceTableHelper.CreateCellValue(ex.Message, ValueFormatType.Text));
                        ExceptionManager.Instance.LogException(ex);
                    }
                }

                rows.Add(newRow);
            }
            return rows;
        }

        private static IEnumerable<ExportServiceSensorgramTable.CurveWithGroupKey> SortCurves(IReadOnlyCollection<ExportServiceSensorgramTable.CurveWithGroupKey> curves, PlotViewModel viewModel)
        {
            // The sort order comes from the column sorters of the dashboard's plot table view
            // model.
            var comparer = new ComparerWrapper<PlotTableRowViewModel>(viewModel.DashboardTableViewModel.PlotTableViewModel.TableColumnSorters);

            // Each curve is wrapped in a row view model only so it can be compared. After sorting,
            // it is mapped back to its original entry through Equals on the curve model, which
            // keeps its group key. OrderBy is stable, so curves that compare equal keep their
            // group order. Single throws if no entry or more than one entry matches, and AddTable
            // turns that into a failed result.
            return curves
                .Select(c => new PlotTableRowViewModel(c.CurveModel, null))
                .OrderBy(c => c, comparer)
                .Select(p => curves.Single(c => c.CurveModel.Equals(p.Curve)));
        }

        private static List<ExportServiceSensorgramTable.CurveWithGroupKey> CurvesToExport(PlotViewModel viewModel, IEnumerable<PlotCurveGroupModel> sortedCurveGroups)
        {
            var exportItems = new List<ExportServiceSensorgramTable.CurveWithGroupKey>();
            
            var markerProvider = new MarkerProvider(viewModel.Model.MarkerModel);

            foreach (var curveGroup in sortedCurveGroups)
            {
                // When excluded data is shown, every curve in the group is exported. Otherwise
                // only curves the marker provider reports as included are kept.
                var curves = viewModel.IsExcludedDataShown ? curveGroup.Curves
                    : curveGroup.Curves.Where(c => markerProvider.Included(c));

                // Each curve carries the key of the group it came from, so group order is kept in
                // the list.
                var groupExportItems = curves.Select(c => new ExportServiceSensorgramTable.CurveWithGroupKey(c, curveGroup.GroupKey));
                exportItems.AddRange(groupExportItems);
            }

            return exportItems;
        }
    }
}
