/*
 * Exports a sensorgram evaluation item into a spreadsheet workbook. ExportEvaluation adds a
 * worksheet, may write a grouping note and thumbnail images, and then always writes a table with
 * one row per exported curve and one column per curve point source. The helpers write at the base
 * class's current row and column anchor and then shift it by fixed offsets, so each block is
 * placed relative to the one before it. Curves are taken from the selected group keys, sorted with
 * the table view's column sorters, and excluded curves are dropped unless requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class EvaluationExportServiceSensorgram : EvaluationExportServiceEvaluationItemBase
    {
        public EvaluationExportServiceSensorgram(IEvaluationExportImageCreator evaluationExportImageCreator) : base(evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// Runs the whole export for one item: worksheet first, then the optional grouping note and
        /// images, then the table.
        /// </summary>
        public void ExportEvaluation(
            string itemName,
            EvaluationExportGxPMode exportGxPMode,
            EvaluationExportSensorgramModel exportSettings,
            SensorgramExportDataProvider exportDataProvider,
            SpreadsheetWorkbook workbook)
        {
            try
            {
                // Turned on before any worksheet content is built and turned off in the finally
                // block, so the shared marker model is reset even if image or table creation
                // throws.
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                var worksheet = AddWorksheet(
                    itemName,
                    exportDataProvider.SensorgramModel.IsGxPPublishedProcedure,
                    exportGxPMode,
                    workbook);
                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(exportDataProvider, worksheet);
                    // Concat is lazy and appends one fixed key after the user-selected keys, so
                    // the images cover the selected groups plus that extra entry.
                    var groupKeys = exportSettings.SelectedGroupKeys.Concat(new List<string>
                    {
                        "Legend_for_export_key"
                    });
                    CreateThumbnailImages(
                        exportDataProvider.ImageViewModelCollectionCreator,
                        exportSettings.ImageSize,
                        exportSettings.IncludeExcludedData,
                        exportSettings.ImagePosition,
                        exportSettings.ImagesPerRow,
                        groupKeys,
                        worksheet);
                }
                // The table is added whether or not images were included, below or beside whatever
                // the anchor now points to.
                AddTableToWorksheet(exportSettings, worksheet, exportDataProvider);
            }
            finally
            {
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        private void AddGroupingInformation(SensorgramExportDataProvider exportDataProvider, SpreadsheetWorksheet worksheet)
        {
            // Writes a label cell, the grouping mode in the next column and, only for Custom
            // grouping, the grouping choices in a third column, all on the current anchor row.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data group");
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, exportDataProvider.GroupingModeDisplayString);
            if (exportDataProvider.GroupingMode == SensorgramCurveGroupingMode.Custom)
            {
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 2, exportDataProvider.GroupingChoicesDisplayString);
            }
            // Shifts the anchor by 2 in its first argument after the grouping cells are written.
            AddCurrentAnchorIndex(2, 0);
        }

        private void AddTableToWorksheet(EvaluationExportSensorgramModel exportSettings, SpreadsheetWorksheet worksheet, SensorgramExportDataProvider exportDataProvider)
        {
            var table = new SpreadsheetDataTable();

            //Collect all Runs and inject values to create dictionary-based ICurvePointSourceDisplayNames
            var sensorgramCurvePointSourceDisplayName = new SensorgramCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(CurvesToExport(exportSettings, exportDataProvider)));

            // Materialized once so the same ordered list drives both the column headers and the
            // cell values, which keeps each cell under its own header.
            var curvePointSources = GetCurvePointSources(exportSettings, exportDataProvider).ToList();
            IEnumerable<SpreadsheetDataColumn> columns = CreateSpreadsheetColumns(curvePointSources, sensorgramCurvePointSourceDisplayName);
            table.AddColumns(columns);

            IEnumerable<object[]> rows = GetRows(exportSettings, exportDataProvider, curvePointSources);
            table.AddRows(rows);
            AddTableToWorksheet(worksheet, table);
            // Shifts the anchor by the table width plus 2 in its second argument; a table of 5
            // columns shifts it by 7.
            AddCurrentAnchorIndex(0, table.Columns.Count + 2);
        }

        private static IEnumerable<ICurvePointSource> GetCurvePointSources(EvaluationExportSensorgramModel exportSettings, SensorgramExportDataProvider exportDataProvider)
        {
            SensorgramTableModel stm = exportDataProvider.SensorgramModel.SensorgramTableModel;
            IEnumerable<ICurvePointSource> pointSources = null;
            // CurrentlyDisplayed takes the sources of the columns now shown in the table model,
            // while All builds a column for every source under the table view's source roots.
            if (exportSettings.TableColumnOption == ExportTableColumnOption.CurrentlyDisplayed)
            {
                pointSources = stm.CurrentColumns.Select(c => c.Source).AsEnumerable();
            }
            else if (exportSettings.TableColumnOption == ExportTableColumnOption.All)
            {
                var sourceRoots = exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.SourceRoots;
                var vmsc = new List<CurvePointSourceTableColumnViewModel>();
                // Roots that are not a CurvePointSourceColumnGroup are skipped.
                foreach (var columnGroup in sourceRoots)
                {
                    var g = columnGroup as CurvePointSourceColumnGroup;
                    if (g != null)
                    {
                        // Each group receives the columns gathered from earlier groups, so its
                        // result can depend on what was already added.
                        vmsc.AddRange(
                            g.CreateColumnsToAdd(vmsc).ToList());
                    }
                }
                pointSources = vmsc.Select(cc => cc.PointSource).ToList().AsEnumerable<ICurvePointSource>();
            }
            return pointSources;
        }

        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(
            IEnumerable<ICurvePointSource> curvePointSources,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            return curvePointSources
                .Select(pointSource => CreateColumn(pointSource, sensorgramCurvePointSourceDisplayName))
                .ToArray();
        }

        private static SpreadsheetDataColumn CreateColumn(
            ICurvePointSource curvePointSource,
            ICurvePointSourceDisplayNames sensorgramCurvePointSourceDisplayName)
        {
            // The column's data type and number format come from the source's value format type.
            var columnSettings = ColumnSettingsConverter.ToDataColumnSettings(curvePointSource.ValueFormatType);

            var majorHeader = sensorgramCurvePointSourceDisplayName.FindMajorColumnHeading(curvePointSource);
            var minorHeader = sensorgramCurvePointSourceDisplayName.FindMinorColumnHeading(curvePointSource);

            // A non-null custom format takes precedence over the built-in format.
            return columnSettings.CustomFormat == null ?
                new SpreadsheetDataColumn(
                    columnSettings.DataType, majorHeader, minorHeader, columnSettings.BuiltInFormat) :
                new SpreadsheetDataColumn(
                    columnSettings.DataType, majorHeader, minorHeader, columnSettings.CustomFormat);
        }

        private static IEnumerable<object[]> GetRows(
            EvaluationExportSensorgramModel exportSettings,
            SensorgramExportDataProvider exportDataProvider,
            List<ICurvePointSource> curvePointSources)
        {
            var rows = new List<object[]>();
            // The curves are collected per selected group and then ordered with the sorters of the
            // sensorgram table view.
            IEnumerable<ICurveModel> curves = SortCurves(CurvesToExport(exportSettings, exportDataProvider), exportDataProvider);
            IMarkerProvider markerProvider = new MarkerProvider(exportDataProvider.SensorgramModel.MarkerModel);
            foreach (ICurveModel curve in curves)
            {
                // When excluded data is not wanted, curves that the marker provider reports as
                // excluded get no row.
                if (!exportSettings.IncludeExcludedData && markerProvider.Excluded(curve))
                {
                    continue;
                }
                var row = new List<object>();
                foreach (ICurvePointSource curvePointSource in curvePointSources)
                {
                    // Each cell is evaluated on its own, so a source that throws yields
                    // SpreadsheetError.Value for that cell only, and the row keeps one value per
                    // column.
                    try
                    {
                        var colValue = curvePointSource.ValueFor(curve);

                        //when the source is of type InjectVariableSource we need to convert the value to 
                        //a client independent columns value representation
                        if (curvePointSource is InjectVariableSource)
                        {
                            // The value is cast to IComparable before conversion; if that cast
                            // fails, the catch below writes the error value for the cell.
                            colValue = InjectColumnValueConverter.ConvertToColumnValue((IComparable)colValue);
                        }

                        row.Add(colValue);
                    }
                    catch (Exception)
                    {
                        row.Add(SpreadsheetError.Value);
                    }
                }
                rows.Add(row.ToArray());
            }
            return rows;
        }

        /// <summary>
        /// OrderBy is a stable, deferred sort, so curves that compare equal keep their group order,
        /// and sorting runs when GetRows enumerates the result.
        /// </summary>
        private static IEnumerable<ICurveModel> SortCurves(List<ICurveModel> curves, SensorgramExportDataProvider exportDataProvider)
        {
            var comparerWrapper =
                new ComparerWrapper<ICurveModel>(exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.TableColumnSorters);

            return curves
                .OrderBy(c => c, comparerWrapper);
        }

        /// <summary>
        /// The outer loop runs over the selected keys, so curves come out in selected-key order.
        /// Matching is ordinal and case-sensitive, and a group that matches no key contributes
        /// nothing. If a key is listed twice, its curves are added twice.
        /// </summary>
        private static List<ICurveModel> CurvesToExport(EvaluationExportSensorgramModel exportSettings, SensorgramExportDataProvider exportDataProvider)
        {
            var curvesToExport = new List<ICurveModel>();
            foreach (string groupKey in exportSettings.SelectedGroupKeys)
            {
                foreach (CurveGroupModel csCurveGroup in exportDataProvider.SensorgramModel.SubtractedCurveGroups)
                {
                    if (groupKey.Equals(csCurveGroup.GroupKey, StringComparison.Ordinal))
                    {
                        curvesToExport.AddRange(csCurveGroup.Curves);
                    }
                }
            }

            return curvesToExport;
        }
    }
}
