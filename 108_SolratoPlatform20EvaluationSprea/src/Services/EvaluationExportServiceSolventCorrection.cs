/*
 * Writes one solvent correction worksheet: optional thumbnails, then an extrapolation range row,
 * then a table of per-curve fit results. Every step writes at the anchor position held by the base
 * class and then moves it, so the call order in ExportEvaluation decides where each block lands.
 * The table's columns and each row's cells are switched on by the same visibility flags on the
 * view model. Rows are sorted by cycle or by the fourth column, and a nested adapter supplies the
 * thumbnail creator with the solvent correction image collection.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Inherits the anchor row and column and the worksheet, table and thumbnail helpers from the
    /// item base class.
    /// </summary>
    internal class EvaluationExportServiceSolventCorrection : EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// The heading text is also used to size its column: its 19 characters become the width of
        /// the first column.
        /// </summary>
        public const string ExtrapolationRangeHeading = "Extrapolation range";
        public const string ExtrapolationRangeUnit = "RU";

        public EvaluationExportServiceSolventCorrection(IEvaluationExportImageCreator evaluationExportImageCreator) : base(
            evaluationExportImageCreator)
        {
        }

        /// <summary>
        /// Each step leaves the anchor where the next one starts, so reordering these calls moves
        /// or overlaps the blocks.
        /// </summary>
        public void ExportEvaluation(
            string itemName,
            EvaluationExportSolventCorrectionModel exportSettings,
            SolventCorrectionViewModel viewModel,
            SpreadsheetWorkbook workbook)
        {
            // Solvent correction sheets are never created in GxP mode or as a GxP published
            // procedure.
            var worksheet = AddWorksheet(itemName, false, new EvaluationExportGxPMode(false), workbook);

            // With images off, the settings row starts at the anchor that AddWorksheet left.
            if (exportSettings.ImagesIncluded)
            {
                // The export's sort choice is passed in so the thumbnails can follow the same
                // channel or cycle order as the table.
                var imageViewModelCollectionCreator =
                    new SolventCorrectionImageViewModelCollectionCreator(viewModel, exportSettings.SortBy);

                // Excluded data is always shown in the thumbnails, and no group keys are passed.
                CreateThumbnailImages(imageViewModelCollectionCreator, exportSettings.ImageSize,
                    true,
                    exportSettings.ImagePosition,
                    exportSettings.ImagesPerRow, null, worksheet);
            }

            AddGenericSettingsToWorksheet(worksheet, viewModel);

            AddSolventCorrectionTableToWorksheet(worksheet, exportSettings, viewModel);
        }

        private void AddGenericSettingsToWorksheet(SpreadsheetWorksheet worksheet,
            SolventCorrectionViewModel viewModel)
        {
            // Heading, value and unit fill three adjacent cells on one row, left to right.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, ExtrapolationRangeHeading);
            // Width is set to the heading's character count so the label fits its column.
            worksheet.SetColumnWidth(CurrentColumnAnchorIndex, ExtrapolationRangeHeading.Length);
            AddCurrentAnchorIndex(0, 1);

            // The extrapolation range is written as a number, so it stays numeric in the
            // spreadsheet.
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, viewModel.ExtrapolationRangeAsNumber);
            AddCurrentAnchorIndex(0, 1);

            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, ExtrapolationRangeUnit);

            // Returns to the first column two rows lower, leaving one blank row before the table.
            SetCurrentAnchorIndex(CurrentRowAnchorIndex + 2, 0);
        }

        private void AddSolventCorrectionTableToWorksheet(SpreadsheetWorksheet worksheet,
            EvaluationExportSolventCorrectionModel exportSettings, SolventCorrectionViewModel viewModel)
        {
            var dataTable = new SpreadsheetDataTable();

            // The column list is built from the same visibility flags that GetRows checks, so
            // headings and cells line up.
            var spreadsheetDataColumns = CreateSpreadsheetColumns(viewModel);

            dataTable.AddColumns(spreadsheetDataColumns);

            var rows = GetRows(exportSettings,viewModel);

            dataTable.AddRows(rows);
            // The table is written at the anchor left by the settings row, one blank row below it.
            AddTableToWorksheet(worksheet, dataTable);

            // Moves the anchor right past the table plus a two-column gap.
            AddCurrentAnchorIndex(0, dataTable.Columns.Count + 2);
        }

        /// <summary>
        /// Column order and conditions here must match the cell order in GetRows, or values land
        /// under the wrong headings.
        /// </summary>
        private static IEnumerable<SpreadsheetDataColumn> CreateSpreadsheetColumns(SolventCorrectionViewModel viewModel)
        {
            var dataColumns = new List<SpreadsheetDataColumn>();

            // The first three columns are always present, which fixes their positions at indexes 0
            // to 2.
            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, string.Empty, "Included",
                49));
            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty,
                "#Excluded", 1));

            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty, "Cycle",
                1));

            // Each optional column below is added only when its flag is on, so later columns shift
            // left when a flag is off.
            if (viewModel.ChannelVisibility)
            {
                dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty, "Channel",
                    1));
            }

            if (viewModel.FlowCellVisibility)
            {
                dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, string.Empty, "Flow cell",
                    49));
            }

            // Chi² uses an exponential format so very small and very large values stay readable.
            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty,
                "Chi² (RU²)",
                11));
            // The "0.0" format shows one decimal, so 12.345 appears as 12.3.
            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty,
                "Y0 (RU)", "0.0"));

            if (viewModel.RunVisibility)
            {
                dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty, "Run",
                    1));
            }

            if (viewModel.ImmobilizedLigandVisibility)
            {
                dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, string.Empty,
                    "Immobilized ligand", 49));
            }

            // The immobilization level column is unconditional, although its cell may be null.
            dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty,
                "Immobilization level (RU)", "0.0"));

            if (viewModel.TemperatureVisibility)
            {
                dataColumns.Add(new SpreadsheetDataColumn(SpreadsheetDataColumnType.Number, string.Empty,
                    "Temperature (°C)", "0.0"));
            }

            return dataColumns;
        }

        /// <summary>
        /// Builds one object array per table row in column order, then sorts the finished arrays by
        /// a column position.
        /// </summary>
        private static IEnumerable<object[]> GetRows(EvaluationExportSolventCorrectionModel exportSettings,
            SolventCorrectionViewModel solventCorrectionViewModel)
        {
            var rows = new List<object[]>();

            // The rows are copied to a list before the loop, so the sequence is enumerated once.
            var tableRows = solventCorrectionViewModel.SolventCorrectionTableRows.ToList();
            foreach (var tableRow in tableRows)
            {
                var cellValues = new List<object>();
                // Inclusion is written as the text "Yes" or "No" rather than a boolean.
                cellValues.Add(tableRow.CurveIncluded ? "Yes" : "No");
                cellValues.Add(tableRow.ExcludedPointCount);
                cellValues.Add(tableRow.Cycle);

                if (solventCorrectionViewModel.ChannelVisibility)
                {
                    // The Channel column holds the curve name.
                    cellValues.Add(tableRow.CurveName);
                }

                if (solventCorrectionViewModel.FlowCellVisibility)
                {
                    cellValues.Add(tableRow.FlowCellToDisplay);
                }

                // Chi² and Y0 sit after the optional Channel and Flow cell cells, so their index
                // depends on those flags.
                cellValues.Add(tableRow.Chi2Double);
                cellValues.Add(tableRow.Y0Double);

                if (solventCorrectionViewModel.RunVisibility)
                {
                    // The Run column holds the row's file.
                    cellValues.Add(tableRow.File);
                }

                if (solventCorrectionViewModel.ImmobilizedLigandVisibility)
                {
                    cellValues.Add(tableRow.ImmobilizedLigand);
                }

                // A missing immobilization level gives a null cell instead of a number.
                cellValues.Add(tableRow.ImmobilizedLevelDouble.HasValue ? tableRow.ImmobilizedLevelDouble.Value : null);

                if (solventCorrectionViewModel.TemperatureVisibility)
                {
                    // As with the immobilization level, a missing temperature becomes a null cell.
                    cellValues.Add(tableRow.TemperatureFloat.HasValue ? tableRow.TemperatureFloat.Value : null);
                }

                rows.Add(cellValues.ToArray());
            }


            // OrderBy is stable, so rows with equal keys keep their table order; any value other
            // than SortByCycle takes the else branch.
            if (exportSettings.SortBy == ExportSortByChannelCycle.SortByCycle)
            {
                // Index 2 is the Cycle column, fixed by the three leading columns.
                rows = rows.OrderBy(o => o.GetValue(2)).ToList();
            }
            else
            {
                // Index 3 is Channel only when channel visibility is on; otherwise it is whichever
                // column comes next.
                rows = rows.OrderBy(o => o.GetValue(3)).ToList();
            }

            // The returned list is already sorted and materialized.
            return rows;
        }

        /// <summary>
        /// Adapts the solvent correction view model to the thumbnail creator; chart size is used,
        /// while the excluded-data flag and group key map are ignored.
        /// </summary>
        private class SolventCorrectionImageViewModelCollectionCreator : IImageViewModelCollectionCreator
        {
            /// <summary>
            /// Both values are kept from construction so each call builds its collection from the
            /// same view model and sort order.
            /// </summary>
            private readonly SolventCorrectionViewModel _solventCorrectionViewModel;
            private readonly ExportSortByChannelCycle _sortBy;

            public SolventCorrectionImageViewModelCollectionCreator(SolventCorrectionViewModel solventCorrectionViewModel,
                ExportSortByChannelCycle sortBy)
            {
                _solventCorrectionViewModel = solventCorrectionViewModel;
                _sortBy = sortBy;
            }

            /// <summary>
            /// A new image collection is created on each call, built from the stored view model,
            /// the stored sort order and the requested chart size.
            /// </summary>
            public IImageViewModelCollection CreateImageViewModelCollection(
                EvaluationManagement.CurveGrouping.ViewModels.ThumbnailChartSize chartSize,
                bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
            {
                return new SolventCorrectionImageViewModelCollection(_solventCorrectionViewModel, _sortBy, chartSize);
            }
        }
    }
}
