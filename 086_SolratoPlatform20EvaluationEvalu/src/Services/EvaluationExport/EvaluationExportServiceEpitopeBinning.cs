/*
 * Exports an epitope binning evaluation to a spreadsheet worksheet as one block per selected curve
 * group, placed side by side from the same top row. ExportEvaluation switches the shared view
 * models into an export look, runs the export and restores the flags and selections in a finally
 * block. For each group, ExportGroup points the result mapper and selection at that group, then
 * writes the group heading, optional chart images and a data table. It widens the columns used and
 * moves the column anchor past the block. Images and table both start at the anchor left by the
 * step before, so these steps must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Column;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    internal class EvaluationExportServiceEpitopeBinning : EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Used both to set every exported column's width and to derive ColumnWidthInPixels, so
        /// pixel offsets and column counts match the columns the export writes.
        /// </summary>
        private const int ColumnWidthInCharacters = 15;
        /// <summary>
        /// One spare column after each group block; also the offset of the group key cell from the
        /// group title.
        /// </summary>
        private const int GroupColumnSpacing = 1;
        private static readonly double ColumnWidthInPixels = ColumnWidthCalculator.CalculateColumnWidthInPixels(ColumnWidthInCharacters);

        /// <summary>
        /// Despite the name, the value is used in ExportImages as the minimum image size for the
        /// heat map and charts; indexing throws KeyNotFoundException for any size not listed.
        /// </summary>
        private static readonly IReadOnlyDictionary<ExportImageSize, int> ImageHeightMap = new Dictionary<ExportImageSize, int>
        {
            { ExportImageSize.Small, 400 },
            { ExportImageSize.Medium, 500 },
            { ExportImageSize.Large, 600 }
        };

        /// <summary>
        /// Heat map cell edge length in pixels for each export size, passed to the heat map size
        /// estimator.
        /// </summary>
        private static readonly IReadOnlyDictionary<ExportImageSize, int> HeatMapCellSizeMap = new Dictionary<ExportImageSize, int>
        {
            { ExportImageSize.Small, 25 },
            { ExportImageSize.Medium, 30 },
            { ExportImageSize.Large, 35 }
        };

        private readonly IEpitopeBinningResultUpdater _resultUpdater;

        public EvaluationExportServiceEpitopeBinning(IEvaluationExportImageCreator evaluationExportImageCreator, IEpitopeBinningResultUpdater resultUpdater)
            : base(evaluationExportImageCreator)
        {
            _resultUpdater = resultUpdater;
        }
        
        public void ExportEvaluation(string itemName, EvaluationExportGxPMode exportGxPMode, EvaluationExportEpitopeBinningModel exportSettings, EpitopeBinningViewModel viewModel, SpreadsheetWorkbook workbook)
        {
            var binChartViewModel = viewModel.DashboardBinChartViewModel.BinChartViewModel;
            var heatMapViewModel = viewModel.DashboardHeatMapViewModel.HeatMapViewModel;

            // Captured before any group export changes the selection, so the finally block can put
            // it back.
            var currentCurveSelection = _resultUpdater.GetSelectedCurves(viewModel.Model.Selection);

            // Remember whether a group was selected or not (the isSelected flag on the group) OR the local _isSelected (Datatable) flag
            // as we'll have to restore these selections at the end
            var selectedFlags = viewModel.Model.GroupingModel.CurveGroups.Select(c => c.IsSelected).ToList();

            // The only display setting restored from a saved value; the other flags in the finally
            // block are set to fixed values.
            var previousLegendPlacementLocation = viewModel.Model.BinChartModel.LegendPlacementLocation;
            
            try
            {
                // For this export scenario (on a group by group basis):
                //  - Markers are taken from the global assignment and not of the curve level
                //  - No bin chart selections
                //  - Legend is placed above the heat map
                //  - No cell text when showing a heat map
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                viewModel.Model.BinChartModel.LegendPlacementLocation = LegendPlacementLocation.Top;
                binChartViewModel.IsSelectionVisible = false;
                heatMapViewModel.ShowCellText = false;
                heatMapViewModel.ShowSelection = false;
                heatMapViewModel.ShowCellMark = true;
                heatMapViewModel.ShowSelectSelfVsSelf = false;

                ExportEvaluationPrivate(itemName, exportGxPMode, exportSettings, viewModel, workbook);
            }
            finally
            {
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
                viewModel.Model.BinChartModel.LegendPlacementLocation = previousLegendPlacementLocation;
                binChartViewModel.IsSelectionVisible = true;
                heatMapViewModel.ShowCellText = true;
                heatMapViewModel.ShowSelection = true;
                heatMapViewModel.ShowCellMark = true;
                heatMapViewModel.ShowSelectSelfVsSelf = true;

                // Restores by position, so it relies on CurveGroups keeping the same order and
                // count as when the flags were read.
                for (int i = 0; i < selectedFlags.Count; i++)
                {
                    viewModel.Model.GroupingModel.CurveGroups.ElementAt(i).IsSelected = selectedFlags[i];
                }

                // After the per-group updates, the selection is put back and the result mapper is
                // rebuilt with the overload that takes no group.
                _resultUpdater.SetSelectedCurves(viewModel.Model.Selection, currentCurveSelection);
                _resultUpdater.UpdateResultMapper(viewModel.Model.ResultMapper);
            }
        }

        private void ExportEvaluationPrivate(string itemName, EvaluationExportGxPMode exportGxPMode, EvaluationExportEvaluationItemBaseModel exportSettings, EpitopeBinningViewModel viewModel, SpreadsheetWorkbook workbook)
        {
            var worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);
            // Captured once so every group block starts on the same top row while the column
            // anchor moves right.
            int startRowAnchorIndex = CurrentRowAnchorIndex;
            IReadOnlyCollection<CurveGroupModel> groupModels = GetGroupModels(viewModel, viewModel.Model, exportSettings.SelectedGroupKeys);
            // Numbering counts only exported groups, so with three selected groups the titles read
            // "Group 1(3)" to "Group 3(3)".
            int currentGroupNumber = 0;

            foreach (CurveGroupModel groupModel in groupModels)
            {
                currentGroupNumber++;
                ExportGroup(exportSettings, viewModel, groupModel, currentGroupNumber, groupModels.Count, startRowAnchorIndex, worksheet);
            }
        }
        
        private void ExportGroup(EvaluationExportEvaluationItemBaseModel exportSettings, EpitopeBinningViewModel viewModel, CurveGroupModel groupModel, int groupNumber, int groupModelsCount, int startRowAnchorIndex, SpreadsheetWorksheet worksheet)
        {
            // Runs first because the images and the table below both read from the view model,
            // which must reflect only this group.
            _resultUpdater.UpdateResultMapper(viewModel.Model.ResultMapper, groupModel);

            // For the selection we need to have a bit of stunt. As the exporter should export the selected group
            // with all curves, we set the IsSelected of the group and set the selected curves directly:
            groupModel.IsSelected = true;
            // Selects every curve of the group, not the user's selection, so images and table show
            // the whole group.
            _resultUpdater.SetSelectedCurves(viewModel.Model.Selection, groupModel.AllCurves.ToList());

            AddGroupNameToSpreadsheet(worksheet, groupNumber, groupModelsCount, groupModel.GroupKey);

            // Insert images and remember the column width it needs 
            int widthForImages = ExportImages(exportSettings, viewModel, worksheet);

            // Insert table data and remember the column width it needs 
            int widthForTable = AddTableToWorksheet(exportSettings, worksheet, viewModel, groupModel);

            // Back to "normal" for other exports
            groupModel.IsSelected = false;

            // Determine number of columns needed: max from images, table and group data
            int numberOfColumns = Math.Max(widthForImages, widthForTable);
            // Example: anchor at column 13, images needing 8 columns and a table needing 12 give
            // 12, so columns 13 to 25 get the fixed width and the next group starts at column 26.
            int endColumnIndex = CurrentColumnAnchorIndex + numberOfColumns + GroupColumnSpacing;
            for (int i = CurrentColumnAnchorIndex; i < endColumnIndex; i++)
            {
                worksheet.SetColumnWidth(i, ColumnWidthInCharacters);
            }

            // Resets the row to the shared top row and the column past this block, ready for the
            // next group.
            SetCurrentAnchorIndex(startRowAnchorIndex, endColumnIndex);
        }

        private int ExportImages(EvaluationExportEvaluationItemBaseModel exportSettings, EpitopeBinningViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            // Returning 0 lets the table alone decide the block width.
            if (!exportSettings.ImagesIncluded)
            {
                return 0;
            }

            int chartWidth = ImageHeightMap[exportSettings.ImageSize];
            int heatMapCellSize = HeatMapCellSizeMap[exportSettings.ImageSize];

            var topAxis = viewModel.DashboardHeatMapViewModel.HeatMapViewModel.TopTableAxis;
            var leftAxis = viewModel.DashboardHeatMapViewModel.HeatMapViewModel.LeftTableAxis;

            // The axes are passed in swapped order to estimate the heat map's size along the top
            // axis and along the left axis.
            int heatMapTopHeight = (int) HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis(topAxis, leftAxis, heatMapCellSize, chartWidth);
            int heatMapLeftHeight = (int)HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis(leftAxis, topAxis, heatMapCellSize, chartWidth);
            // The shared size is at least the chart size for the chosen export size; e.g. Medium
            // with a left estimate of 420 gives 500.
            int heatMapHeight = Math.Max(chartWidth, heatMapLeftHeight);

            int binChartDiameter = heatMapHeight;
            // Integer arithmetic: 150 * 500 / 100 = 750 for the Medium example.
            int sensorgramChartHeight = 150 * heatMapHeight / 100;

            var imageStreams = new List<MemoryStream>
            {
                CreateImage(new EvaluationExportSensorgramChartViewModel(viewModel.DashboardSensorgramsViewModel.SensorgramChartViewModel), sensorgramChartHeight, heatMapHeight),
                CreateImage(new EvaluationExportHeatMapViewModel(viewModel.DashboardHeatMapViewModel.HeatMapViewModel), heatMapTopHeight, heatMapLeftHeight),
                CreateImage(new EvaluationExportBinChartViewModel(viewModel.DashboardBinChartViewModel.BinChartViewModel), binChartDiameter, heatMapHeight)
            };

            // Add tag layer, if it is visible.
            if (viewModel.DashboardBinChartViewModel.BinChartViewModel.IsTagLayerVisible)
            {
                // Uses the CreateImage overload with no size arguments for the legend.
                imageStreams.Add(CreateImage(new ExportLegendViewModel
                {
                    Title = viewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.Title,
                    LegendItems = viewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.LegendItems.ToList<ILegendItem>()
                }));
            }

            return AddImagesToSpreadsheet(worksheet, imageStreams);
        }

        private void AddGroupNameToSpreadsheet(SpreadsheetWorksheet worksheet, int groupNumber, int groupCount, string groupKey)
        {
            // Example: the second of three groups writes "Group 2(3)" at the anchor and its key
            // one column to the right.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, string.Format(CultureInfo.CurrentCulture, "Group {0}({1})", groupNumber, groupCount), true);
            worksheet.InsertCell(CurrentRowAnchorIndex, GroupColumnSpacing + CurrentColumnAnchorIndex, groupKey, true);
            // Moves down two rows so images or the table start below the heading with a blank row
            // between.
            AddCurrentAnchorIndex(2, 0); 
        }
        
        private static IReadOnlyCollection<CurveGroupModel> GetGroupModels(EvaluationItemViewModel viewModel, EpitopeBinningModel model, IEnumerable<string> selectedGroupKeys)
        {
            // Groups follow the order of the thumbnail list, then only those whose key is in the
            // export selection are kept; groups missing from the thumbnail list are dropped.
            return SortCurveGroups(model.GroupingModel.CurveGroups.ToList(), viewModel.ThumbnailListViewModel.Groups.Select(g => ((CurveGroupViewModel)g).Group.GroupKey))
                .Where(g => selectedGroupKeys.Contains(g.GroupKey)) // Filter on selected group keys:
                .ToList();
        }

        private int AddImagesToSpreadsheet(SpreadsheetWorksheet worksheet, IReadOnlyCollection<MemoryStream> imageStreams)
        {
            // Images are placed by pixels, so the row anchor is converted to a Y position and the
            // column anchor to an X offset.
            int startRowPixels = SpreadsheetUnitConverter.ConvertRowsToYPixels(CurrentRowAnchorIndex);

            // Assumes every column left of the anchor has the fixed export width, which
            // ExportGroup sets for each block it writes.
            double imageOffsetInPixels = ColumnWidthInPixels * CurrentColumnAnchorIndex;
            // Adds a 1-pixel top and a 10-pixel left margin to the computed position.
            SpreadsheetImageCounts counts = worksheet.InsertImageRows(1 + startRowPixels, (int)(10 + imageOffsetInPixels), imageStreams.Count, imageStreams);

            // Moves below the image rows plus one spacer row, so the table starts under the
            // images.
            AddCurrentAnchorIndex(1 + counts.RowCount, 0);

            // Rounds up to whole columns; e.g. if a column were 110 pixels wide, 1200 pixels of
            // images would need 11 columns.
            return (int)Math.Ceiling(counts.ColumnPixels / ColumnWidthInPixels);
        }

        private int AddTableToWorksheet(EvaluationExportEvaluationItemBaseModel exportSettings, SpreadsheetWorksheet worksheet, EpitopeBinningViewModel viewModel, ICurveGroupModel groupModel)
        {
            // The point sources define both the column headers and, in the same order, the cell
            // values of each row.
            IReadOnlyCollection<ICurvePointSource> curvePointSources = GetCurvePointSources(exportSettings.TableColumnOption, viewModel);
            var table = new SpreadsheetDataTable();
            // Header texts get the concentration unit found for the curves of this group.
            table.AddColumns(CreateSpreadsheetColumns(curvePointSources, new EpitopeBinningColumnDisplayNames(EnumDisplayNames.ConcentrationUnitFor(groupModel.AllCurves))));
            table.AddRows(GetRows(exportSettings, viewModel, curvePointSources, groupModel));
            // The table is written at the anchor without moving it; ExportGroup resets the anchor
            // afterwards.
            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);
            // The column count serves as the width the table needs.
            return table.Columns.Count;
        }

        private static IEnumerable<CurveGroupModel> SortCurveGroups(IReadOnlyCollection<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            // First throws InvalidOperationException if a key from the thumbnail list has no
            // matching curve group; a key listed twice yields the group twice.
            return groupKeysInSortOrder.Select(groupKey => curveGroupModels.First(s => string.Equals(s.GroupKey, groupKey, StringComparison.Ordinal))).ToList();
        }

        private static IReadOnlyCollection<ICurvePointSource> GetCurvePointSources(ExportTableColumnOption tableColumnOption, EpitopeBinningViewModel viewModel)
        {
            switch (tableColumnOption)
            {
                // Exports the columns currently shown in the table model; any other option exports
                // every column of the table view.
                case ExportTableColumnOption.CurrentlyDisplayed:
                    return viewModel.Model.TableModel.CurrentColumns.Select(c => c.Source).ToList();
                default:
                    return viewModel.DashboardTableViewModel.Table.AllColumnViewModels.Select(c => c.Model.Source).ToList();
            }
        }

        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(IEnumerable<ICurvePointSource> curvePointSources, ICurvePointSourceDisplayNames displayNames)
        { 
            return curvePointSources.Select(pointSource => CreateColumn(pointSource, displayNames)).ToArray();
        }

        private static SpreadsheetDataColumn CreateColumn(ICurvePointSource curvePointSource, ICurvePointSourceDisplayNames displayNames)
        {
            var columnSettings = ColumnSettingsConverter.ToDataColumnSettings(curvePointSource.ValueFormatType);
            string majorColumn = displayNames.FindMajorColumnHeading(curvePointSource);
            string minorColumn = displayNames.FindMinorColumnHeading(curvePointSource);
            // A custom number format is used whenever one exists; otherwise the built-in format
            // from the same settings applies.
            if (columnSettings.CustomFormat == null)
            {
                return new SpreadsheetDataColumn(columnSettings.DataType, majorColumn, minorColumn, columnSettings.BuiltInFormat);    
            }
            return new SpreadsheetDataColumn(columnSettings.DataType, majorColumn, minorColumn, columnSettings.CustomFormat);
        }

        private static IEnumerable<object[]> GetRows(EvaluationExportEvaluationItemBaseModel exportSettings, EpitopeBinningViewModel viewModel, IReadOnlyCollection<ICurvePointSource> curvePointSources, ICurveGroupModel groupModel)
        {
            // Rows follow the table's current sort order rather than the group's curve order.
            foreach (var curveModel in SortCurves(groupModel.AllCurves, viewModel))
            {
                // Curves whose markers mark them as not included are skipped unless the settings
                // ask for excluded data.
                if (exportSettings.IncludeExcludedData || curveModel.Markers.Included)
                {
                    var row = new List<object>();
                    foreach (var pointSource in curvePointSources)
                    {
                        // Each cell has its own try block, so a failing value costs only that cell
                        // and the rest of the row is still written.
                        try
                        {
                            object value = pointSource.ValueFor(curveModel);
                            if (pointSource is InjectVariableSource)
                            {
                                // The cast throws for a value that is not IComparable, which the
                                // catch below turns into an error cell.
                                value = InjectColumnValueConverter.ConvertToColumnValue((IComparable) value);
                            }

                            row.Add(value);
                        }
                        catch (Exception e)
                        {
                            // The error cell keeps the row aligned with the columns, and the
                            // exception is logged instead of stopping the export.
                            row.Add(SpreadsheetError.Value);
                            ExceptionManager.Instance.LogException(e);
                        }
                    }

                    // Rows are yielded lazily, so values are read when the table enumerates them.
                    yield return row.ToArray();
                }
            }
        }
        
        private static IEnumerable<ICurveModel> SortCurves(IEnumerable<ICurveModel> curves, EpitopeBinningViewModel viewModel)
        {
            // Wrapping each curve in a row view model lets the table's active column sorters order
            // the export.
            var comparer = new ComparerWrapper<EpitopeBinningRowViewModel>(viewModel.DashboardTableViewModel.Table.TableColumnSorters);

            // OrderBy is a stable sort, so curves that compare equal keep their input order before
            // being unwrapped.
            return
                curves.Select(p => new EpitopeBinningRowViewModel(p))
                    .OrderBy(c=>c, comparer)
                    .Select(r => r.Curve);
        }
    }
}
