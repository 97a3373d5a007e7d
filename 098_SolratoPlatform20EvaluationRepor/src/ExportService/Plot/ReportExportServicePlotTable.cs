/*
 * Builds the "Plot table" for a plot report item. Columns come from the point sources of the table
 * model's current columns. Rows come from the curves of the sorted groups, limited to included
 * curves unless excluded data is shown, and ordered with the plot table view's column sorters.
 * Each cell is its point source's value for the curve, formatted by that source's format type. A
 * failing cell becomes a text cell with the error message and is logged, so the row keeps its
 * shape. Any other failure returns a failed result and leaves the table out of the report item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal static class ReportExportServicePlotTable
    {
        internal static ReportDataExportResult AddTableToReportData(ReportEvaluationItemPlot reportEvalItem, PlotViewModel viewModel, ICollection<PlotCurveGroupModel> sortedCurveGroups)
        {
            // Only the catch block below changes this result here.
            var result = new ReportDataExportResult();

            try
            {
                var reportTable = new ReportTable("Plot table");

                var adjustmentResponseType = viewModel.Model.ReportPointAdjustmentModel.AssignedAdjustmentResponseType;
                // The concentration unit is derived from the same filtered curve list that GetRows
                // exports, so the headings match the rows.
                var displayNames = new PlotCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(CurvesToExport(viewModel, sortedCurveGroups)),
                                                                        adjustmentResponseType);
                var columns = new List<ReportTableColumn>();
                // Materialised once, so columns and each row's cells follow one identical source
                // order and every cell lines up under its column.
                var curvePointSources = GetCurvePointSources(viewModel).ToList();
                columns.AddRange(CreateReportTableColumns(curvePointSources, displayNames));

                reportTable.Grid.AddColumns(columns);

                var rows = GetRows(viewModel, curvePointSources, sortedCurveGroups);
                reportTable.Grid.AddRows(rows);

                // The table is attached only after columns and rows are both built; an exception
                // earlier leaves the report item without it.
                reportEvalItem.Tables.Add(reportTable);
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add plot table";
                // The summary text stays fixed, while the exception message carries the specific
                // cause.
                result.ErrorDescriptionDetailed = ex.Message;
            }

            return result;
        }

        private static IEnumerable<ReportTableColumn> CreateReportTableColumns(IEnumerable<ICurvePointSource> curvePointSources,
                                                                               ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            // Produces one column per point source, in the order given.
            return curvePointSources.Select(pointSource => CreateReportTableColumn(pointSource, sensorgramCurvePointSourceDisplayName)).ToArray();
        }

        private static ReportTableColumn CreateReportTableColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            // The column type and number format are chosen from the source's value format type
            // alone.
            var columnSettings = ReportTableColumnSettingsConverter.ToReportDataColumnSettings(curvePointSource.ValueFormatType);
            var majorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            var minorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);

            return new ReportTableColumn(columnSettings.ColumnType, columnSettings.NumberFormat, majorColumnHeading, minorColumnHeading);
        }

        private static IEnumerable<ICurvePointSource> GetCurvePointSources(PlotViewModel viewModel)
        {
            return viewModel.Model.TableModel.CurrentColumns.Select(c => c.Source);
        }

        private static IEnumerable<ReportTableRow> GetRows(PlotViewModel viewModel, List<ICurvePointSource> curvePointSources, IEnumerable<PlotCurveGroupModel> sortedCurveGroups)
        {
            var reportTableRows = new List<ReportTableRow>();

            foreach (var curveModel in SortCurves(CurvesToExport(viewModel, sortedCurveGroups), viewModel))
            {
                // The curve key's string form identifies the row.
                var reportTableRow = new ReportTableRow
                {
                    Id = curveModel.CurveKey.AsString()
                };

                foreach (var pointSource in curvePointSources)
                {
                    try
                    {
                        var value = pointSource.ValueFor(curveModel);
                        var formatType = pointSource.ValueFormatType;

                        if (pointSource is InjectVariableSource)
                        {
                            // Inject-variable values are converted to their column form before
                            // formatting; other sources are formatted as returned.
                            value = InjectColumnValueConverter.ConvertToColumnValue((IComparable)value);
                        }

                        // A value that is not IComparable makes the cast throw, and the catch
                        // below turns that into a text cell.
                        reportTableRow.AddCell(ReportExportServiceTableHelper.CreateCellValue((IComparable)value, formatType));
                    }
                    catch (Exception ex)
                    {
                        // Writing the message as a text cell keeps the row's cell count equal to
                        // the column count.
                        reportTableRow.AddCell(ReportExportServiceTableHelper.CreateCellValue(ex.Message, ValueFormatType.Text));
                        ExceptionManager.Instance.LogException(ex);
                    }
                }

                reportTableRows.Add(reportTableRow);
            }

            return reportTableRows;
        }

        private static IEnumerable<ICurveModel> SortCurves(IEnumerable<ICurveModel> curves, PlotViewModel viewModel)
        {
            var comparer = new ComparerWrapper<PlotTableRowViewModel>(viewModel.DashboardTableViewModel.PlotTableViewModel.TableColumnSorters);
            // Each curve is wrapped in a row view model, with null for the second argument, only
            // so the sorters can compare it, then unwrapped. LINQ OrderBy is stable, so curves the
            // sorters rank equal keep their group order.
            return curves.Select(c => new PlotTableRowViewModel(c, null)).OrderBy(c => c, comparer).Select(c => c.Curve);
        }

        private static List<ICurveModel> CurvesToExport(PlotViewModel viewModel, IEnumerable<PlotCurveGroupModel> sortedCurveGroups)
        {
            var curvesToExport = new List<ICurveModel>();
            foreach (var group in sortedCurveGroups)
            {
                // With excluded data hidden, only curves whose markers are included are kept;
                // groups are read in the given order and duplicates are not removed.
                var curves = viewModel.IsExcludedDataShown ? group.Curves : group.Curves.Where(c => c.Markers.Included);
                curvesToExport.AddRange(curves);
            }

            return curvesToExport;
        }
    }
}
