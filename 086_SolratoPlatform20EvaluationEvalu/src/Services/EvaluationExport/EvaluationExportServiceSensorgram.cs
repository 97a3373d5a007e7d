/*
 * Writes one sensorgram evaluation item into a spreadsheet workbook as a new worksheet. The
 * worksheet gets an optional grouping header and thumbnail images, then a table with one row per
 * exported curve and one column per curve point source. ExportEvaluation runs these steps in turn,
 * and they share placement with the base class through the current row/column anchor, which each
 * step reads and then moves so the next block does not overwrite it. Curves come from the selected
 * group keys, are sorted with the sensorgram table's column sorters and are filtered by their
 * inclusion marker. Columns are either the table's current columns or every column the table's
 * source groups can build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    internal class EvaluationExportServiceSensorgram : EvaluationExportServiceEvaluationItemBase
    {
        public EvaluationExportServiceSensorgram(IEvaluationExportImageCreator evaluationExportImageCreator) : base(
            evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// Switches the marker model flag on for the whole export; the finally block sets it to
        /// false even when a step throws, whatever its value was on entry. The steps keep a fixed
        /// order because each one moves the shared anchor: grouping header, then thumbnails, then
        /// table.
        /// </summary>
        public void ExportEvaluation(
            string itemName,
            EvaluationExportGxPMode exportGxPMode,
            EvaluationExportSensorgramModel exportSettings,
            SensorgramExportDataProvider exportDataProvider,
            SpreadsheetWorkbook workbook
        )
        {
            try
            {
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

                var worksheet = AddWorksheet(itemName, exportDataProvider.SensorgramModel.IsGxPPublishedProcedure, exportGxPMode, workbook);

                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(exportDataProvider, worksheet);

                    // The fixed legend key is appended after the user's selected keys and goes
                    // only to thumbnail creation; the table's curves come from SelectedGroupKeys
                    // alone.
                    var groupKeys = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });
                    CreateThumbnailImages(
                        exportDataProvider.ImageViewModelCollectionCreator, exportSettings.ImageSize,
                        exportSettings.IncludeExcludedData, exportSettings.ImagePosition,
                        exportSettings.ImagesPerRow, groupKeys, worksheet);
                }

                AddTableToWorksheet(exportSettings, worksheet, exportDataProvider);
            }
            finally
            {
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Writes one header row with a label and the grouping mode text, plus a third cell with
        /// the chosen groupings only for Custom grouping. It then moves the anchor two rows down,
        /// the same row-first order SetCurrentAnchorIndex uses elsewhere.
        /// </summary>
        private void AddGroupingInformation(SensorgramExportDataProvider exportDataProvider,
            SpreadsheetWorksheet worksheet)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data group");
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1,
                exportDataProvider.GroupingModeDisplayString);
            if (exportDataProvider.GroupingMode == SensorgramCurveGroupingMode.Custom)
            {
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 2,
                    exportDataProvider.GroupingChoicesDisplayString);
            }

            AddCurrentAnchorIndex(2, 0);
        }

        private void AddTableToWorksheet(EvaluationExportSensorgramModel exportSettings, SpreadsheetWorksheet worksheet,
            SensorgramExportDataProvider exportDataProvider)
        {
            var dataTable = new SpreadsheetDataTable();

            // The concentration unit used in the headings is derived from the same curve list that
            // GetRows exports, so headings and data describe the same curves.
            var sensorgramCurvePointSourceDisplayName = new SensorgramCurvePointSourceDisplayNames(
                EvaluationManagement.Common.EnumDisplayNames.ConcentrationUnitFor(CurvesToExport(exportSettings, exportDataProvider)));

            var curvePointSources = GetCurvePointSources(exportSettings, exportDataProvider).ToList();

            var spreadsheetDataColumns = CreateSpreadsheetColumns(curvePointSources, sensorgramCurvePointSourceDisplayName);

            dataTable.AddColumns(spreadsheetDataColumns);

            var rows = GetRows(exportSettings, exportDataProvider, curvePointSources);

            dataTable.AddRows(rows);
            AddTableToWorksheet(worksheet, dataTable);

            // Moves the anchor right by the table's column count plus two, so anything written
            // afterwards starts beside the table rather than on top of it.
            AddCurrentAnchorIndex(0, dataTable.Columns.Count + 2);
        }

        /// <summary>
        /// CurrentlyDisplayed takes the sources of the table's current columns in display order,
        /// and AllColumns expands every column group among the view model's source roots. Any other
        /// option leaves the result null.
        /// </summary>
        private static IEnumerable<ICurvePointSource> GetCurvePointSources(
            EvaluationExportSensorgramModel exportSettings, SensorgramExportDataProvider exportDataProvider)
        {
            var sensorgramTableModel = exportDataProvider.SensorgramModel.SensorgramTableModel;

            IEnumerable<ICurvePointSource> curvePointSources = null;

            if (exportSettings.TableColumnOption == ExportTableColumnOption.CurrentlyDisplayed)
            {
                curvePointSources = sensorgramTableModel.CurrentColumns
                    .Select(c => c.Source).AsEnumerable();
            }
            else if (exportSettings.TableColumnOption == ExportTableColumnOption.AllColumns)
            {
                var sourceRoots = exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.SourceRoots;
                var curvePointSourceTableColumnViewModels = new List<CurvePointSourceTableColumnViewModel>();
                foreach (var heading in sourceRoots)
                {
                    if (heading is CurvePointSourceColumnGroup columnGroup)
                    {
                        // Only CurvePointSourceColumnGroup roots contribute, and each group is
                        // handed the columns already collected from earlier groups when it builds
                        // its own.
                        curvePointSourceTableColumnViewModels.AddRange(columnGroup
                            .CreateColumnsToAdd(curvePointSourceTableColumnViewModels).ToList());
                    }
                }

                curvePointSources = curvePointSourceTableColumnViewModels.ToList().Select(cc => cc.PointSource)
                    .ToList().AsEnumerable();
            }

            return curvePointSources;
        }

        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(
            IEnumerable<ICurvePointSource> curvePointSources,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            return curvePointSources.Select(pointSource => CreateColumn(pointSource, sensorgramCurvePointSourceDisplayName)).ToArray();
        }

        /// <summary>
        /// Uses the custom format string when the converter supplies one and otherwise the built-in
        /// format number; both headings come from the display-name helper, which carries the
        /// concentration unit.
        /// </summary>
        private static SpreadsheetDataColumn CreateColumn(ICurvePointSource curvePointSource,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            var dataColumnSettings = ColumnSettingsConverter.ToDataColumnSettings(curvePointSource.ValueFormatType);

            var majorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            var minorColumnHeading = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);

            if (dataColumnSettings.CustomFormat == null)
            {
                return new SpreadsheetDataColumn(
                    dataColumnSettings.DataType,
                    majorColumnHeading,
                    minorColumnHeading,
                    dataColumnSettings.BuiltInFormat);
            }

            return new SpreadsheetDataColumn(
                dataColumnSettings.DataType,
                majorColumnHeading,
                minorColumnHeading,
                dataColumnSettings.CustomFormat);
        }

        /// <summary>
        /// Builds one object array per exported curve in sorted order and skips curves whose
        /// markers mark them excluded, unless IncludeExcludedData is set. Each array has one entry
        /// per point source, in column order.
        /// </summary>
        private static IEnumerable<object[]> GetRows(EvaluationExportSensorgramModel exportSettings,
            SensorgramExportDataProvider exportDataProvider, List<ICurvePointSource> curvePointSources)
        {
            var rows = new List<object[]>();

            var curvesToExport = CurvesToExport(exportSettings, exportDataProvider);
            var sortedCurves = SortCurves(curvesToExport, exportDataProvider);

            foreach (var curveModel in sortedCurves)
            {
                if (exportSettings.IncludeExcludedData || curveModel.Markers.Included)
                {
                    var cellValues = new List<object>();
                    foreach (var pointSource in curvePointSources)
                    {
                        // Each cell is evaluated on its own. If reading the value, the IComparable
                        // cast or the conversion throws, only that cell becomes a spreadsheet
                        // error value, so the row keeps its length and its column alignment.
                        try
                        {
                            var valueFor = pointSource.ValueFor(curveModel);

                            if (pointSource is InjectVariableSource)
                            {
                                valueFor = InjectColumnValueConverter.ConvertToColumnValue((IComparable)valueFor);
                            }

                            cellValues.Add(valueFor);
                        }
                        catch (Exception)
                        {
                            cellValues.Add(SpreadsheetError.Value);
                        }
                    }

                    rows.Add(cellValues.ToArray());
                }
            }

            return rows;
        }

        /// <summary>
        /// Wraps the table view model's column sorters as one comparer, so exported rows follow the
        /// table's sort. OrderBy is stable and deferred, and it only runs when GetRows enumerates
        /// it.
        /// </summary>
        private static IEnumerable<ICurveModel> SortCurves(List<ICurveModel> curves,
            SensorgramExportDataProvider exportDataProvider)
        {
            var comparerWrapper = new ComparerWrapper<ICurveModel>(exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.TableColumnSorters);
            var sortedCurves = curves.OrderBy(c => c, comparerWrapper);

            return sortedCurves;
        }

        /// <summary>
        /// Flattens the selected groups into curves, in the order of the selected keys. Example:
        /// keys A then B, with group A holding two curves and B one, give three curves with A's
        /// first. A repeated key, or two groups with the same key, adds the same curves again.
        /// </summary>
        private static List<ICurveModel> CurvesToExport(
            EvaluationExportSensorgramModel exportSettings,
            SensorgramExportDataProvider exportDataProvider
        )
        {
            var curveModels = new List<ICurveModel>();

            // curve groups are represented by their keys - flatten the curve groups into the list of curves.
            foreach (var selectedGroupKey in exportSettings.SelectedGroupKeys)
            {
                var subtractedCurveGroups = exportDataProvider.SensorgramModel.SubtractedCurveGroups;
                foreach (var curveGroupModel in subtractedCurveGroups)
                {
                    if (selectedGroupKey.Equals(curveGroupModel.GroupKey))
                    {
                        curveModels.AddRange(curveGroupModel.Curves);
                    }
                }
            }

            return curveModels;
        }
    }
}
