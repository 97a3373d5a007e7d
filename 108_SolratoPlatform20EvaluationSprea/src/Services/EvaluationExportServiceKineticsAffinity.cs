/*
 * Writes one kinetics/affinity evaluation item into a spreadsheet worksheet as a series of blocks:
 * quality-prediction settings, the grouping mode with thumbnail images, on/off-rate and KD chart
 * images, and finally a results table. ExportEvaluation calls the steps in that order, and each
 * step advances the current row/column anchor (CurrentRowAnchorIndex, CurrentColumnAnchorIndex) so
 * the next block starts below the previous one. Before images are rendered, the view model's
 * display state (rejected series, acceptance filter, classification handling, point selection) is
 * switched temporarily and put back in finally blocks. When images go into a table column, the
 * thumbnails created early are matched to table rows later by group key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class EvaluationExportServiceKineticsAffinity : EvaluationExportServiceEvaluationItemBase
    {
        public EvaluationExportServiceKineticsAffinity(IEvaluationExportImageCreator evaluationExportImageCreator)
            : base(evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// Runs the export steps in order, each reading and then advancing the shared anchor.
        /// groupKeyToNumberMap and selectedThumbnails stay null when images are not included, and
        /// the table step reads null as "no Group column".
        /// </summary>
        public void ExportEvaluation(
            string itemName,
            EvaluationExportGxPMode exportGxPMode,
            EvaluationExportKineticsAffinityModel exportSettings,
            KineticsAffinityViewModel viewModel,
            SpreadsheetWorkbook workbook)
        {
            try
            {
                // Set for the whole export and cleared in the outer finally, so it is reset even
                // if a later step throws.
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                SpreadsheetWorksheet worksheet = AddWorksheet(itemName, viewModel.Model.IsGxPPublishedProcedure, exportGxPMode, workbook);
                AddMachineLearning(viewModel, worksheet);
                // Null, not empty, is the signal that no group numbers exist. AddTableToWorksheet
                // and GetRows test for null to decide whether to add the Group column.
                Dictionary<string, int> groupKeyToNumberMap = null;
                IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails = null;
                if (exportSettings.ImagesIncluded)
                {
                    AddGroupingInformation(viewModel, worksheet);
                    groupKeyToNumberMap = new Dictionary<string, int>();
                    // The legend key is requested along with the selected groups. GetRows filters
                    // on SelectedGroupKeys alone, so the legend never gets a table row.
                    IEnumerable<string> selectedGroupKeys = exportSettings.SelectedGroupKeys.Concat(new List<string> { "Legend_for_export_key" });

                    // Ensure that all points are available
                    bool showRejectedOriginalValue = viewModel.Model.ShowRejected;
                    // Rejected-series visibility follows the export setting while thumbnails are
                    // created. The original value is saved on the line above and restored in the
                    // finally block.
                    viewModel.Model.ShowRejected = exportSettings.IncludeRejectedSeries;
                    VisibleAcceptanceState originalVisibleAcceptanceState = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
                    // The acceptance filter is widened to All and classifications are ignored,
                    // then SeriesVisibilityChanged refreshes the thumbnails with that state. The
                    // finally block puts the filter back to the saved value, sets
                    // AlwaysIgnoreClassifications to false and notifies again, even when thumbnail
                    // creation fails.
                    Invoke(() => viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.All);
                    Invoke(() => viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true);
                    Invoke(viewModel.DashboardThumbnailsViewModel.SeriesVisibilityChanged);
                    try
                    {
                        selectedThumbnails = CreateThumbnailImages(
                            viewModel,
                            exportSettings.ImageSize,
                            exportSettings.IncludeExcludedData,
                            selectedGroupKeys,
                            groupKeyToNumberMap);
                    }
                    finally
                    {
                        viewModel.Model.ShowRejected = showRejectedOriginalValue;
                        Invoke(() => viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = originalVisibleAcceptanceState);
                        Invoke(() => viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false);
                        Invoke(viewModel.DashboardThumbnailsViewModel.SeriesVisibilityChanged);
                    }

                    // OneRow and MultipleRows place the thumbnails as a block here. TableColumn is
                    // left to AddTableToWorksheet, which looks each image up by group key.
                    if (exportSettings.ImagePosition == ExportImagePosition.OneRow ||
                        exportSettings.ImagePosition == ExportImagePosition.MultipleRows)
                    {
                        AddThumbnailsToWorksheet(
                            worksheet,
                            selectedThumbnails.Select(t => t.MemoryStream),
                            exportSettings.ImagePosition,
                            exportSettings.ImagesPerRow);
                    }
                }

                // Independent of ImagesIncluded: the chart images can be exported without any
                // thumbnails.
                if (exportSettings.IncludeOnOffRateMap)
                {
                    List<MemoryStream> imageStreams = CreateOnOffRateImages(exportSettings.IncludeRejectedSeries, viewModel);
                    // When neither chart has points the list is empty, nothing is inserted and the
                    // anchor does not move.
                    if (imageStreams.Any())
                    {
                        AddImagesToSpreadsheet(worksheet, imageStreams);
                    }
                }

                // The table always comes last and is placed at whatever row the earlier blocks
                // left the anchor on.
                AddTableToWorksheet(exportSettings, groupKeyToNumberMap, selectedThumbnails, worksheet, viewModel);
            }
            finally
            {
                viewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Writes the label and the mode text into two side-by-side cells, then moves the anchor
        /// down two rows, leaving one blank row.
        /// </summary>
        private void AddGroupingInformation(KineticsAffinityViewModel viewModel, SpreadsheetWorksheet worksheet)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Data grouping");
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, ToText(viewModel.KineticsAffinityGroupingViewModel.GroupingMode));
            AddCurrentAnchorIndex(2, 0);
        }

        /// <summary>
        /// Only Serial has its own text; every other grouping mode is written as "Parallel/2D".
        /// </summary>
        private static string ToText(KineticGroupingMode groupingMode)
        {
            switch (groupingMode)
            {
                case KineticGroupingMode.Serial:
                    return "Serial";
                default:
                    return "Parallel/2D";
            }
        }

        /// <summary>
        /// Renders inside the base class's CreateImages and returns the streams wrapped in an
        /// ImageMemoryStreamCollection. It saves four display settings and forces the charts to
        /// show all acceptance states, with rejected series per the flag and point selection off.
        /// The three Update calls recompute colouring and both charts before capture. The finally
        /// block restores the settings and updates again. The result holds zero, one or two 580x480
        /// images, with the on/off-rate chart before the KD chart.
        /// </summary>
        private List<MemoryStream> CreateOnOffRateImages(bool includeRejectedSeries, KineticsAffinityViewModel viewModel)
        {
            return CreateImages(() =>
            {
                var imageStreams = new List<MemoryStream>();
                bool showRejectedOriginalValue = viewModel.ShowRejected;
                bool isOnOffRateSelectableOriginalValue = viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable;
                bool isKDSelectableOriginalValue = viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable;
                VisibleAcceptanceState visibleAcceptanceStateOriginalValue = viewModel.DashboardResultTableViewModel.VisibleAcceptanceState;
                try
                {
                    viewModel.ShowRejected = includeRejectedSeries;
                    viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable = false;
                    viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable = false;
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = VisibleAcceptanceState.All;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = true;
                    viewModel.ColorByViewModel.Update();
                    viewModel.DashboardOnOffRateChartViewModel.Update();
                    viewModel.DashboardKDChartViewModel.Update();

                    if (viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.ContainsPoints)
                    {
                        // The on/off-rate chart is wrapped in an export view model before
                        // rendering, while the KD chart is rendered from its view model directly.
                        imageStreams.Add(CreateImage(new EvaluationExportKineticOnOffRateViewModel(viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel), 580, 480));
                    }

                    if (viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.ContainsPoints)
                    {
                        imageStreams.Add(CreateImage(viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel, 580, 480));
                    }
                }
                finally
                {
                    viewModel.ShowRejected = showRejectedOriginalValue;
                    viewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel.IsPointSelectable = isOnOffRateSelectableOriginalValue;
                    viewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel.IsPointSelectable = isKDSelectableOriginalValue;
                    viewModel.DashboardResultTableViewModel.VisibleAcceptanceState = visibleAcceptanceStateOriginalValue;
                    viewModel.Model.SeriesModelProvider.AlwaysIgnoreClassifications = false;
                    viewModel.ColorByViewModel.Update();
                    viewModel.DashboardOnOffRateChartViewModel.Update();
                    viewModel.DashboardKDChartViewModel.Update();
                }

                return new ImageMemoryStreamCollection(imageStreams);
            });
        }

        /// <summary>
        /// Converts the current row anchor to a vertical pixel offset and inserts the images one
        /// pixel below it. The RowCount of the returned layout moves the anchor one row past the
        /// images; for example, a RowCount of 20 advances it by 21 rows.
        /// </summary>
        private void AddImagesToSpreadsheet(SpreadsheetWorksheet worksheet, IEnumerable<MemoryStream> imageStreams)
        {
            int anchorPositionInPixels = SpreadsheetUnitConverter.ConvertRowsToYPixels(CurrentRowAnchorIndex);
            int lastRow = worksheet.InsertImageRows(1 + anchorPositionInPixels, 10, 2, imageStreams).RowCount;
            AddCurrentAnchorIndex(1 + lastRow, 0);
        }

        /// <summary>
        /// The column layout is an optional Group column, then the result columns group by group,
        /// then an optional Image column. GetRows builds each row from the same two flags, so every
        /// row array lines up with these columns. groupKeyList is filled by GetRows in row order
        /// and then drives the image column.
        /// </summary>
        private void AddTableToWorksheet(
            EvaluationExportKineticsAffinityModel exportSettings,
            Dictionary<string, int> groupKeyToNumberMap,
            IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails,
            SpreadsheetWorksheet worksheet,
            KineticsAffinityViewModel viewModel)
        {
            bool includesGroupNumber = groupKeyToNumberMap != null;
            bool includesThumbnails = exportSettings.ImagePosition == ExportImagePosition.TableColumn;
            var table = new SpreadsheetDataTable();
            List<ColumnGroup> columnGroups = GetColumnGroups(exportSettings, viewModel);
            // Create table
            List<SpreadsheetDataColumn> columns = new List<SpreadsheetDataColumn>();
            if (includesGroupNumber)
            {
                // The trailing 1 is passed as given to the column's format argument.
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, "Group", 1));
            }

            // Any one series serves only to decide each column's content type and format.
            // FirstOrDefault returns null when there are no series.
            var anySeriesModel = viewModel.Model.VisibleAndHiddenSeriesModels.FirstOrDefault();
            columns.AddRange(CreateSpreadsheetColumns(columnGroups, anySeriesModel));
            if (includesThumbnails)
            {
                columns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Image", 0));
            }

            table.AddColumns(columns);

            List<string> groupKeyList = new List<string>();
            IEnumerable<object[]> rows = GetRows(exportSettings, viewModel, columnGroups, groupKeyToNumberMap, groupKeyList);
            table.AddRows(rows);

            // Insert table
            AddTableToWorksheet(worksheet, table);
            // Must run before the anchor moves on the next line, because AddImageColumnToWorksheet
            // positions its images from the current anchor.
            if (includesThumbnails)
            {
                AddImageColumnToWorksheet(worksheet, table.Columns.Count, groupKeyList, selectedThumbnails);
            }

            // Advances by the row count plus three. This covers the same two-row offset
            // AddImageColumnToWorksheet uses to reach the first data row, plus one spacer row; for
            // example, 5 rows move the anchor by 8.
            AddCurrentAnchorIndex(table.Rows.Count + 3, 0);
        }

        /// <summary>
        /// Puts one thumbnail per table row into the last table column, in groupKeyList order. For
        /// example, anchor column 0 and 6 columns place the images in column 5, starting two rows
        /// below the anchor row. Single throws unless exactly one thumbnail has the row's group
        /// key.
        /// </summary>
        private void AddImageColumnToWorksheet(
            SpreadsheetWorksheet worksheet,
            int tableColumnCount,
            List<string> groupKeyList,
            IReadOnlyCollection<ThumbnailImageAndGroup> selectedThumbnails)
        {
            int rowAnchorIndex = CurrentRowAnchorIndex + 2;
            int columnAnchorIndex = CurrentColumnAnchorIndex + tableColumnCount - 1;
            foreach (string groupKey in groupKeyList)
            {
                MemoryStream memoryStream = selectedThumbnails.Single(t => string.Equals(t.GroupKey, groupKey, StringComparison.Ordinal)).MemoryStream;
                worksheet.InsertImageFitRowHeight(rowAnchorIndex, columnAnchorIndex, memoryStream);
                rowAnchorIndex++;
            }
        }

        /// <summary>
        /// All builds fresh column groups from every source root of the column selection.
        /// CurrentlyDisplayed takes the groups the result table shows and makes sure the
        /// accept-state column is among them. Any other option throws NotSupportedException.
        /// </summary>
        private static List<ColumnGroup> GetColumnGroups(
            EvaluationExportKineticsAffinityModel exportSettings,
            KineticsAffinityViewModel viewModel)
        {
            List<ColumnGroup> allGroups = viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnSelectionViewModel.SourceRoots.Cast<ColumnChoicesGroup>().Select(CreateColumnGroup).ToList();
            switch (exportSettings.TableColumnOption)
            {
                case ExportTableColumnOption.All:
                    return allGroups;
                case ExportTableColumnOption.CurrentlyDisplayed:
                    // ToList copies the list, so the Insert in AddAcceptedColumnIfNotVisible
                    // changes only this export's list, not the view model's collection.
                    List<ColumnGroup> displayedGroups = viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnGroups.ToList();
                    AddAcceptedColumnIfNotVisible(displayedGroups, allGroups);

                    return displayedGroups;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns early when the displayed General group already has the accept-state column.
        /// Otherwise it takes that column from the full set and appends it to the displayed General
        /// group. If there is no displayed General group, it inserts a new one at index 0, making
        /// it the first exported group.
        /// </summary>
        private static void AddAcceptedColumnIfNotVisible(
            IList<ColumnGroup> displayedGroups,
            IEnumerable<ColumnGroup> allGroups)
        {
            var displayedColumnGroupGeneral = FindGeneralColumnGroup(displayedGroups);
            // The null-conditional makes a missing General group count as "column not found", so
            // execution continues.
            if (FindAcceptStateColumn(displayedColumnGroupGeneral?.SubColumns.Cast<ResultTableColumnViewModel>()) != null)
            {
                return;
            }

            var allGroupsColumnGroupGeneral = FindGeneralColumnGroup(allGroups);
            var allGroupsAcceptStateColumn = FindAcceptStateColumn(allGroupsColumnGroupGeneral?.SubColumns.Cast<ResultTableColumnViewModel>());
            if (displayedColumnGroupGeneral != null)
            {
                displayedColumnGroupGeneral.SubColumns.Add(allGroupsAcceptStateColumn);
            }
            else
            {
                var general = new ColumnGroup("General", new ObservableCollection<object> { allGroupsAcceptStateColumn });
                displayedGroups.Insert(0, general);
            }
        }

        private static ColumnGroup FindGeneralColumnGroup(IEnumerable<ColumnGroup> columnGroups)
        {
            return columnGroups?.FirstOrDefault(g => string.Equals(g.TopColumn as string, "General", StringComparison.Ordinal));
        }

        private static ResultTableColumnViewModel FindAcceptStateColumn(IEnumerable<ResultTableColumnViewModel> subColumns)
        {
            // Columns are matched on the display name built for GeneralColumn.AcceptState, using
            // an ordinal comparison.
            string acceptName = ResultTableColumnDisplayStrings.ColumnName(new GeneralResultColumn(GeneralColumn.AcceptState));

            return subColumns?.FirstOrDefault(c => string.Equals(c.Name, acceptName, StringComparison.Ordinal));
        }

        /// <summary>
        /// Wraps the columns created by the source root in a group that keeps the root's name as
        /// its top column.
        /// </summary>
        private static ColumnGroup CreateColumnGroup(ColumnChoicesGroup sourceRoot)
        {
            return new ColumnGroup(sourceRoot.Name, new ObservableCollection<object>(sourceRoot.CreateColumns()));
        }

        /// <summary>
        /// Gives the group name only to the first sub-column of each group. For example, a
        /// "General" group with three columns yields top names "General", null, null. The sequence
        /// is produced lazily and consumed by AddRange.
        /// </summary>
        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(IEnumerable<ColumnGroup> columnGroups, SeriesModel anySeriesModel)
        {
            foreach (ColumnGroup columnGroup in columnGroups)
            {
                var isFirst = true;
                foreach (ResultTableColumnViewModel columnViewModel in columnGroup.SubColumns)
                {
                    yield return CreateSpreadsheetColumn(isFirst ? (string)columnGroup.TopColumn : null, columnViewModel, anySeriesModel);
                    isFirst = false;
                }
            }
        }

        private static SpreadsheetDataColumn CreateSpreadsheetColumn(string topColumnName, ResultTableColumnViewModel columnViewModel, SeriesModel anySeriesModel)
        {
            // A non-null CustomFormat takes priority; otherwise the converter's BuiltInFormat is
            // used.
            SpreadsheetDataColumnSettings settings = ColumnSettingsConverter.ToDataColumnSettings(columnViewModel.Column.ContentType(anySeriesModel));
            if (settings.CustomFormat != null)
            {
                return new SpreadsheetDataColumn(settings.DataType, topColumnName, columnViewModel.Name, settings.CustomFormat);
            }

            return new SpreadsheetDataColumn(settings.DataType, topColumnName, columnViewModel.Name, settings.BuiltInFormat);
        }

        /// <summary>
        /// Builds one object array per series, with cells in the same order as the columns from
        /// AddTableToWorksheet. Each group key is appended to groupKeyList so the image column can
        /// match rows to thumbnails.
        /// </summary>
        private static IEnumerable<object[]> GetRows(
            EvaluationExportKineticsAffinityModel exportSettings,
            KineticsAffinityViewModel viewModel,
            List<ColumnGroup> columnGroups,
            Dictionary<string, int> groupKeyToNumberMap,
            List<string> groupKeyList)
        {
            bool includesGroupNumber = groupKeyToNumberMap != null;
            bool includesThumbnails = exportSettings.ImagePosition == ExportImagePosition.TableColumn;
            var rows = new List<object[]>();
            var includedGroupKeys = new HashSet<string>(exportSettings.SelectedGroupKeys);
            // Keeps only series whose group key was selected and sorts them with the result
            // table's own sorters, so the export follows the table's current order. ToList fixes
            // the sequence before rows are built.
            foreach (SeriesModel seriesModel in viewModel.Model.VisibleAndHiddenSeriesModels.Where(s => includedGroupKeys.Contains(s.GroupKey)).OrderBy(s => s, viewModel.DashboardResultTableViewModel.ResultTableViewModel.TableColumnSorters).ToList())
            {
                groupKeyList.Add(seriesModel.GroupKey);
                var row = new List<object>();
                if (includesGroupNumber)
                {
                    // The number comes from the map filled while the thumbnails were created.
                    row.Add(groupKeyToNumberMap[seriesModel.GroupKey]);
                }

                foreach (ColumnGroup columnGroup in columnGroups)
                {
                    foreach (ResultTableColumnViewModel columnViewModel in columnGroup.SubColumns)
                    {
                        try
                        {
                            object cellValue = columnViewModel.Column.GetValue(seriesModel);
                            // Cycle values are written as their text form.
                            if (cellValue is CyclesColumnValue)
                            {
                                cellValue = cellValue.ToString();
                            }

                            if (cellValue is ExpressionColumnValue expressionValue)
                            {
                                // Expression values keep both their text and their numeric value
                                // in the cell.
                                cellValue = new SpreadsheetExpressionCell(expressionValue.ToString(), expressionValue.ToNumericValue());
                            }

                            row.Add(cellValue);
                        }
                        catch (Exception)
                        {
                            // A column that throws for this series becomes an error cell, so one
                            // bad value does not stop the export or shift the later cells.
                            row.Add(SpreadsheetError.Value);
                        }
                    }
                }

                if (includesThumbnails)
                {
                    // Empty placeholder that keeps the row as wide as the header. The image itself
                    // is inserted afterwards by AddImageColumnToWorksheet.
                    row.Add(string.Empty);
                }

                rows.Add(row.ToArray());
            }

            return rows;
        }

        /// <summary>
        /// Writes nothing when quality prediction is unavailable. Otherwise it writes three label
        /// rows. The model version shows "Latest", the positive version number, or stays blank when
        /// machine learning is off or the version is not above zero.
        /// </summary>
        private void AddMachineLearning(
            KineticsAffinityViewModel viewModel,
            SpreadsheetWorksheet worksheet)
        {
            if (!viewModel.Model.FeatureAvailability.IsQualityPredictionAvailable)
            {
                return;
            }

            MachineLearningSettingsModel machineLearningSettingsModel = viewModel.Model.ClassifierWithDataManagerModel.MachineLearningSettingsModel;
            AddRow(worksheet, "Quality prediction", machineLearningSettingsModel.UseMachineLearning ? "Active" : "None");
            AddRow(worksheet, "Prediction model", machineLearningSettingsModel.UseMachineLearning ? machineLearningSettingsModel.PredictionModelName : string.Empty);
            // This row is written without moving the anchor. The first AddRow below finishes it,
            // and the second leaves a blank row before the next block.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Model version", true);
            if (machineLearningSettingsModel.UseMachineLearning)
            {
                if (machineLearningSettingsModel.IsLatestModelVersionSelected)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, "Latest");
                }
                else if (machineLearningSettingsModel.ModelVersion > 0)
                {
                    worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, machineLearningSettingsModel.ModelVersion);
                }
            }

            AddRow();
            AddRow();
        }

        /// <summary>
        /// Writes the left text with the extra true argument and the right text without it, then
        /// moves down one row.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, leftText, true);
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Moves the anchor down one row without writing any cell.
        /// </summary>
        private void AddRow()
        {
            AddCurrentAnchorIndex(1, 0);
        }
    }
}
