/*
 * Writes one kinetics and affinity evaluation item into a spreadsheet workbook as its own
 * worksheet. The worksheet holds optional quality-prediction rows, an optional grouping line with
 * curve thumbnails, optional on/off-rate and affinity chart images, and then a result table with
 * one row per series of the selected groups. ExportEvaluation sets the order of these blocks. Each
 * helper writes at the base class's current row and column anchor and then moves the row anchor
 * down, so each block lands below the one before it. Before images are rendered, view-model
 * display state is switched to the export settings and restored in finally blocks. The
 * group-number map and thumbnail list built during image creation later feed the table's Group and
 * Image columns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    /// <summary>
    /// Export service for kinetics/affinity evaluation items; all worksheet layout state (the
    /// current row and column anchors) lives in the base class and is advanced by every helper
    /// here.
    /// </summary>
    internal class EvaluationExportServiceKineticsAffinity : EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// The image creator is only handed to the base class, which uses it for the chart and
        /// thumbnail renders requested below.
        /// </summary>
        public EvaluationExportServiceKineticsAffinity(IEvaluationExportImageCreator evaluationExportImageCreator)
            : base(evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// Fills a new worksheet for the item in a fixed order: quality-prediction rows, grouping
        /// line and thumbnails, on/off-rate images, result table. The order matters because each
        /// step writes at the current anchor and then advances it. The marker flag set first is
        /// reset in the outer finally, so it is cleared even when any later step throws.
        /// </summary>
        [SuppressMessage("ReSharper", "AccessToModifiedClosure")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is odd, the method seems simple enough :( for export we set IsCurveMarkersFromGlobalAssignment to true and once finished reset it back as it is only used to control export marker key values and should only reflect what is shown on a chart thumbmal")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "how should i decouple this, all of them are required within this class, to be decoupled there would be a mediator needed")]
        public void ExportEvaluation(string itemName, EvaluationExportGxPMode exportGxPMode, EvaluationExportKineticsAffinityModel exportSettings,
            KineticsAffinityViewModel viewModel, SpreadsheetWorkbook workbook)
        {
            try
            {
                // for export of markers we want to use the key values of the curve names only, therefore this flag must be set to true
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                // The worksheet is created first; every later helper writes into it starting at
                // the anchor that AddWorksheet leaves behind.
                SpreadsheetWorksheet worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);
                AddMachineLearning(viewModel, worksheet);

                // Both values stay null when images are not included. AddTableToWorksheet treats a
                // null map as "no Group column", and the thumbnail list is only read when images
                // go into a table column.
                Dictionary<string, int> groupKeyToNumberMap = null;
                IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails = null;
                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(viewModel, worksheet);

                    groupKeyToNumberMap = new Dictionary<string, int>();
                    // The extra key is passed only to thumbnail creation together with the
                    // user-selected keys. GetRows filters on SelectedGroupKeys alone, so this key
                    // never produces a table row.
                    var backendingSelectedGroupKeys = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });
                    // The original display settings are captured before being overridden, so the
                    // finally block below can put the on-screen view back as it was.
                    var originalShowRejected = viewModel.Model.ShowRejected;
                    viewModel.Model.ShowRejected = exportSettings.IncludeRejectedSeries;
                    var originalVisibleAcceptanceState = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
                    Invoke(() => viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.IncludeRejectedAndExcluded);
                    Invoke(() => viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true);
                    // Visibility is recomputed after the overrides so that the thumbnails render
                    // with rejected and excluded series according to the export settings rather
                    // than the screen filter.
                    Invoke(viewModel.DashboardThumbnailsViewModel.SeriesVisibilityChanged);
                    try
                    {
                        // Fills groupKeyToNumberMap as a side effect. GetRows later looks every
                        // exported series' group key up in this map.
                        selectedThumbnails = CreateThumbnailImages(viewModel, exportSettings.ImageSize,
                            exportSettings.IncludeExcludedData, backendingSelectedGroupKeys, groupKeyToNumberMap);
                    }
                    finally
                    {
                        // Restoration runs even if thumbnail creation throws, followed by a second
                        // visibility refresh so the dashboard reflects the restored settings.
                        viewModel.Model.ShowRejected = originalShowRejected;
                        Invoke(() => viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = originalVisibleAcceptanceState);
                        Invoke(() => viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false);
                        Invoke(viewModel.DashboardThumbnailsViewModel.SeriesVisibilityChanged);
                    }

                    // Sheet and MultipleRows place the thumbnails as a block right here, above the
                    // table. TableColumn is handled after the table has been written, one image
                    // per row.
                    if (exportSettings.ImagePosition == ExportImagePosition.Sheet || exportSettings.ImagePosition == ExportImagePosition.MultipleRows)
                    {
                        AddThumbnailsToWorksheet(worksheet, selectedThumbnails.Select(t => t.MemoryStream), exportSettings.ImagePosition, exportSettings.ImagesPerRow);
                    }
                }

                if (exportSettings.IncludeOnOffRateMap)
                {
                    // The returned list is empty when neither chart has points; in that case
                    // nothing is inserted and the anchor is not moved.
                    var onOffRateImageStream = CreateOnOffRateImages(exportSettings.IncludeRejectedSeries, viewModel);
                    if (onOffRateImageStream.Any())
                    {
                        AddImagesToSpreadsheet(worksheet, onOffRateImageStream);
                    }
                }

                // Written last so the table starts below all image blocks.
                AddTableToWorksheet(exportSettings, groupKeyToNumberMap, selectedThumbnails, worksheet, viewModel);
            }
            finally
            {
                // Reset here instead of at the end of the try block so an exception in any export
                // step cannot leave marker keys in export mode on the live chart.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        private void AddGroupingInformation(KineticsAffinityViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            // Label and value sit side by side in the anchor row, in the anchor column and the
            // column to its right.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data grouping"); // only visible in sheet and not intended for translation
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, ToText(viewModel.KineticsAffinityGroupingViewModel.GroupingMode));
            // Advances by two: one row for the grouping line and one empty spacer row.
            AddCurrentAnchorIndex(2);
        }

        private static string ToText(KineticGroupingMode groupingMode)
        {
            // Any mode other than Serial is written as "Parallel/2D".
            return groupingMode == KineticGroupingMode.Serial ? "Serial" : "Parallel/2D";
        }

        private List<MemoryStream> CreateOnOffRateImages(bool includeRejectedSeries, KineticsAffinityViewModel viewModel)
        {
            // The lambda runs through the base class's CreateImages. It overrides chart display
            // state, renders, and restores that state in its own finally block.
            return CreateImages(() =>
            {
                var images = new List<MemoryStream>();
                var originalShowRejected = viewModel.ShowRejected;
                var originalIsKineticsChartPointSelectable = viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable;
                var originalIsAffinityChartPointSelectable = viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable;
                // All four original values are captured before any change so the finally block can
                // restore them even if rendering fails partway.
                var originalVisibleAcceptanceState = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
                try
                {
                    viewModel.ShowRejected = includeRejectedSeries;
                    viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable = false;
                    viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable = false;
                    // Point selection is switched off and the acceptance filter widened before
                    // rendering, so the exported charts do not show the interactive selection
                    // state and cover the series chosen by includeRejectedSeries.
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.IncludeRejectedAndExcluded;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true;
                    // The colour-by model and both charts are updated after the settings change;
                    // without these updates the charts would still hold the points computed under
                    // the old settings.
                    viewModel.ColorByViewModel.Update();
                    viewModel.DashboardOnOffRateChartViewModel.Update();
                    viewModel.DashboardKDChartViewModel.Update();
                    
                    // Each chart is rendered only if it has points, so an empty chart produces no
                    // blank image. The result can therefore hold zero, one or two streams.
                    if (viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.ContainsPoints)
                    {
                        // The kinetic chart is wrapped in an export-specific view model before
                        // rendering, while the affinity chart is rendered directly; both are
                        // rendered at 580 by 480.
                        images.Add(CreateImage(new EvaluationExportKineticOnOffRateViewModel(viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel), 580, 480));
                    }
                    if(viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.ContainsPoints)
                    {
                        images.Add(CreateImage(viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel, 580, 480));
                    }
                }
                finally
                {
                    // The restored settings are followed by the same three updates, so the
                    // dashboard charts are recomputed for the on-screen state again.
                    viewModel.ShowRejected = originalShowRejected;
                    viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable = originalIsKineticsChartPointSelectable;
                    viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable = originalIsAffinityChartPointSelectable;
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = originalVisibleAcceptanceState;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false;
                    viewModel.ColorByViewModel.Update();
                    viewModel.DashboardOnOffRateChartViewModel.Update();
                    viewModel.DashboardKDChartViewModel.Update();
                }
                return new ImageMemoryStreamCollection(images);
            });
        }

        private void AddImagesToSpreadsheet(SpreadsheetWorksheet worksheet, IEnumerable<MemoryStream> imageStreams)
        {
            // The image block is positioned in pixels, so the row anchor is converted to a Y
            // offset first.
            int imageStartRowIndex = SpreadsheetUnitConverter.ConvertRowsToYPixels(CurrentRowAnchorIndex);
            // The insert call reports how many worksheet rows the images span, which is needed to
            // move the anchor past them.
            int imageRowCount = worksheet.InsertImageRows(1 + imageStartRowIndex, 10, 2, imageStreams).RowCount;
            // Moves past the image rows plus one extra row, so the next block does not overlap the
            // last image.
            AddCurrentAnchorIndex(1 + imageRowCount);
        }

        private void AddTableToWorksheet(EvaluationExportKineticsAffinityModel exportSettings,
            Dictionary<string, int> groupKeyToNumberMap,
            IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails, SpreadsheetWorksheet worksheet, KineticsAffinityViewModel viewModel)
        {
            // A non-null map means images were requested, and only then are group numbers
            // available for a Group column.
            bool groupsIncluded = groupKeyToNumberMap != null;
            bool imageTableColumn = exportSettings.ImagePosition == ExportImagePosition.TableColumn;
            var dataTable = new SpreadsheetDataTable();
            
            // The column order here fixes the cell order inside every row that GetRows builds, so
            // the two must use the same columnGroups list.
            List<ColumnGroup> columnGroups = GetColumnGroups(exportSettings, viewModel);
            List<SpreadsheetDataColumn> spreadsheetDataColumns = new List<SpreadsheetDataColumn>();
            if (groupsIncluded)
            {
                // The Group column comes first, which matches GetRows adding the group number
                // before the column values.
                spreadsheetDataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Int, "Group", 1));
            }
            // One arbitrary series decides each column's content type and format. With no series
            // this is null and is still passed to ContentType.
            var anySeriesModel = viewModel.Model.VisibleAndHiddenSeriesModels.FirstOrDefault();
            spreadsheetDataColumns.AddRange(CreateSpreadsheetColumns(columnGroups, anySeriesModel)); 
            if (imageTableColumn)
            {
                // The Image column goes last; GetRows adds an empty string in that position, and
                // AddImageColumnToWorksheet later places pictures over those cells.
                spreadsheetDataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Image, "Image", 0));
            }
            
            dataTable.AddColumns(spreadsheetDataColumns);
            // GetRows fills this list with one group key per row, in row order, so the image
            // column can match each row to its thumbnail.
            var groupKeyList = new List<string>();
            var rows = GetRows(exportSettings, viewModel, columnGroups, groupKeyToNumberMap, groupKeyList);
            dataTable.AddRows(rows);
            AddTableToWorksheet(worksheet, dataTable);

            if (imageTableColumn)
            {
                // Runs before the anchor is advanced, because the image placement is computed from
                // the table's starting anchor.
                AddImageColumnToWorksheet(worksheet, dataTable.Columns.Count, groupKeyList, selectedThumbnails);
            }

            // Example: a table with 5 data rows moves the anchor down by 8 rows, which leaves
            // space below it.
            AddCurrentAnchorIndex(dataTable.Rows.Count + 2 + 1); // add 1 for the header row
        }

        private void AddImageColumnToWorksheet(SpreadsheetWorksheet worksheet, int tableColumnCount,
            List<string> groupKeyList, IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails)
        {
            // With the anchor at row 10, the first series' image goes to row 12 and each further
            // series one row lower.
            int imageRowIndex = CurrentRowAnchorIndex + 2; // skip the table headers
            // The Image column is the table's last column; with the anchor at column 0 and 12
            // table columns, the images go into column 11.
            int imageColumnIndex = CurrentColumnAnchorIndex + tableColumnCount - 1;
            foreach (var groupKey in groupKeyList)
            {
                // Single throws if a row's group key has no thumbnail or more than one, so every
                // exported series' group must have been rendered exactly once.
                var stream = selectedThumbnails.Single(t =>
                        string.Equals(t.GroupKey, groupKey, StringComparison.Ordinal))
                    .MemoryStream;
                // The row height is fitted to the image so that each picture stays inside its own
                // table row.
                worksheet.InsertImageFitRowHeight(imageRowIndex, imageColumnIndex, stream);
                ++imageRowIndex;
            }
        }

        private static List<ColumnGroup> GetColumnGroups(EvaluationExportKineticsAffinityModel exportSettings, KineticsAffinityViewModel viewModel)
        {
            // Builds fresh column groups for every column offered by the column chooser; this full
            // set is the source for the All option and for the fallback Accept column.
            var columnGroups = viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnSelectionViewModel.SourceRoots
                .Cast<ColumnChoicesGroup>().Select(CreateColumnGroup).ToList();
            switch (exportSettings.TableColumnOption)
            {
                case ExportTableColumnOption.All:
                    return columnGroups;
                case ExportTableColumnOption.CurrentlyDisplayed:
                    // ToList copies the displayed groups, so inserting a new group below does not
                    // change the table's own collection of groups.
                    var displayColumnGroup = viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnGroups.ToList();
                    // The acceptance state is ensured in every currently-displayed export, even
                    // when the user has hidden that column.
                    AddAcceptedColumnIfNotVisible(displayColumnGroup, columnGroups);
                    return displayColumnGroup;
                default:
                    // Any option other than the two handled here throws.
                    throw new NotSupportedException();
            }
        }

        private static void AddAcceptedColumnIfNotVisible(IList<ColumnGroup> displayedGroups,
            IEnumerable<ColumnGroup> allGroups)
        {
            // If the displayed General group already has an Accept column, nothing is changed.
            var generalColumnGroup = FindGeneralColumnGroup(displayedGroups);
            var acceptedColumn = FindAcceptStateColumn(generalColumnGroup?.SubColumns.Cast<ResultTableColumnViewModel>());
            if (acceptedColumn != null)
            {
                return;
            }

            var allGeneralColumnGroup = FindGeneralColumnGroup(allGroups);
            var acceptedColumnInSourceList = FindAcceptStateColumn(allGeneralColumnGroup?.SubColumns.Cast<ResultTableColumnViewModel>());
            // The Accept column taken from the full set is appended to the displayed General group
            // when that group exists. Otherwise a new General group holding only that column is
            // placed first in the list.
            if (generalColumnGroup != null)
            {
                generalColumnGroup.SubColumns.Add(acceptedColumnInSourceList);
            }
            else
            {
                var group = new ColumnGroup("General",
                    new System.Collections.ObjectModel.ObservableCollection<object> { acceptedColumnInSourceList });
                displayedGroups.Insert(0, group);
            }
        }

        private static ColumnGroup FindGeneralColumnGroup(IEnumerable<ColumnGroup> columnGroups)
        {
            // Groups are matched by an ordinal comparison of their top header text with "General".
            // A null sequence gives null, which the callers pass on.
            return columnGroups?.FirstOrDefault(g =>
                string.Equals(g.TopColumn as string, "General", StringComparison.Ordinal));
        }

        private static ResultTableColumnViewModel FindAcceptStateColumn(IEnumerable<ResultTableColumnViewModel> subColumns)
        {
            // The expected name comes from the same display-string lookup the result table uses,
            // so it matches the column's Name property.
            var acceptName = ResultTableColumnDisplayStrings.ColumnName(new GeneralResultColumn(GeneralColumn.Accept));
           return subColumns?.FirstOrDefault(c => string.Equals(c.Name, acceptName, StringComparison.Ordinal));
        }

        private static ColumnGroup CreateColumnGroup(ColumnChoicesGroup sourceRoot)
        {
            // New column view models are created from the source root each time, separate from the
            // ones shown in the table.
            return new ColumnGroup(sourceRoot.Name,
                new System.Collections.ObjectModel.ObservableCollection<object>(sourceRoot.CreateColumns()));
        }

        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(IEnumerable<ColumnGroup> columnGroups, SeriesModel anySeriesModel)
        {
            foreach (var columnGroup in columnGroups)
            {
                // Example: a group with three sub-columns yields its header text on the first
                // column and null on the other two, so the group header spans them once.
                bool isFirstInGroup = true;
                foreach (ResultTableColumnViewModel columnViewModel in columnGroup.SubColumns)
                {
                    // topColumnName should be set only for the column group header - the first column of the group
                    yield return CreateSpreadsheetColumn(isFirstInGroup ? (string)columnGroup.TopColumn : null, columnViewModel, anySeriesModel);
                    isFirstInGroup = false;
                }
            }
        }

        private static SpreadsheetDataColumn CreateSpreadsheetColumn(string topColumnName, ResultTableColumnViewModel columnViewModel, SeriesModel anySeriesModel)
        {
            // The column's content type for the sample series is mapped to spreadsheet settings. A
            // custom format is used when it is present; otherwise the built-in format is used.
            SpreadsheetDataColumnSettings columnType = ColumnSettingsConverter.ToDataColumnSettings(columnViewModel.Column.ContentType(anySeriesModel));
            return columnType.CustomFormat == null
                         ? new SpreadsheetDataColumn(columnType.DataType, topColumnName, columnViewModel.Name, columnType.BuiltInFormat) 
                         : new SpreadsheetDataColumn(columnType.DataType, topColumnName, columnViewModel.Name, columnType.CustomFormat);
        }

        private static IEnumerable<object[]> GetRows(EvaluationExportKineticsAffinityModel exportSettings, KineticsAffinityViewModel viewModel,
            List<ColumnGroup> columnGroups, Dictionary<string, int> groupKeyToNumberMap, List<string> groupKeyList)
        {
            bool groupsIncluded = groupKeyToNumberMap != null;
            bool imageTableColumn = exportSettings.ImagePosition == ExportImagePosition.TableColumn;
            List<object[]> rows = new List<object[]>();
            var includedGroupKeys = new HashSet<string>(exportSettings.SelectedGroupKeys);
            // Only series whose group key was selected are exported, in the same sort order as the
            // result table; ToList takes a snapshot before the rows are built.
            foreach (SeriesModel seriesModel in viewModel.Model.VisibleAndHiddenSeriesModels.Where(s => includedGroupKeys.Contains(s.GroupKey)).OrderBy(s => s, viewModel.DashboardResultTableViewModel.ResultTableViewModel.TableColumnSorters).ToList())
            {
                // One key is added per row, even when several series share a group, so this list
                // stays aligned with the table rows.
                groupKeyList.Add(seriesModel.GroupKey);
                List<object> row = new List<object>();
                if (groupsIncluded)
                {
                    // The map indexer throws for a key that the thumbnail step did not number.
                    row.Add(groupKeyToNumberMap[seriesModel.GroupKey]);
                }
                foreach (var columnGroup in columnGroups)
                {
                    foreach (ResultTableColumnViewModel columnViewModel in columnGroup.SubColumns)
                    {
                        try
                        {
                            // A column that fails for one series becomes a spreadsheet error cell,
                            // so a single bad value does not stop the whole export.
                            row.Add(columnViewModel.Column.GetValue(seriesModel));
                        }
                        catch (Exception)
                        {
                            row.Add(SpreadsheetError.Value);
                        }
                    }
                }
                if (imageTableColumn)
                {
                    // Placeholder that keeps the row length equal to the column count; the image
                    // itself is placed separately.
                    row.Add(String.Empty);
                }
                rows.Add(row.ToArray());
            }
            return rows;
        }

        private void AddMachineLearning(KineticsAffinityViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            // The quality-prediction block is written only when the feature is available;
            // otherwise the anchor is left unchanged.
            if (!viewModel.Model.FeatureAvailability.IsQualityPredictionAvailable)
            {
                return;
            }

            MachineLearningSettingsModel machineLearningSettings = viewModel.Model.ClassifierWithDataManagerModel.MachineLearningSettingsModel;
            AddRow(worksheet, "Quality prediction", machineLearningSettings.UseMachineLearning?"Active":"None");
            // The model name is written only while machine learning is in use; otherwise the value
            // cell is empty.
            AddRow(worksheet, "Prediction model", machineLearningSettings.UseMachineLearning ? machineLearningSettings.PredictionModelName : string.Empty);
            // The label is written without advancing, so the value cell below goes into the same
            // row. The two blank rows that follow move the anchor past this row and one spacer.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Model version", useHeaderStyle: true); // only visible in sheet and not intended for translation
            if (machineLearningSettings.UseMachineLearning)
            {
                // "Latest" takes precedence over a numeric version. A version of zero or less
                // leaves the value cell empty.
                if (machineLearningSettings.IsLatestModelVersionSelected)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, "Latest");
                }
                else if (machineLearningSettings.ModelVersion > 0)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, machineLearningSettings.ModelVersion);
                }
            }

            AddRow(); // add an empty row below the machine learning rows
            AddRow(); // add a second empty row below the machine learning rows for padding
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
        {
            // Writes a header-styled label with its value to the right, then advances one row.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, leftText, useHeaderStyle: true);
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, rightText);
            AddCurrentAnchorIndex(1);
        }

        private void AddRow()
        {
            // Advances the anchor by one row without writing any cell.
            AddCurrentAnchorIndex(1);
        }
    }
}
