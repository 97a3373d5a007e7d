/*
 * Lays out one evaluation item on a spreadsheet worksheet using a row and column anchor that marks
 * where the next block goes. The helpers write at the anchor and then move it down. AddWorksheet
 * resets the anchor to 0,0 and writes the title, so tables and thumbnails added afterwards land
 * below it. Rendering is done by the injected image creator. Thumbnail sets can be narrowed to
 * selected group keys before they are placed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal abstract class EvaluationExportServiceEvaluationItemBase
    {
        private readonly IEvaluationExportImageCreator _evaluationExportImageCreator;

        /// <summary>
        /// Row where the next block is written. It is reset by AddWorksheet and advanced by the
        /// title and thumbnail helpers. Only this row index, not the column, can be set from
        /// outside.
        /// </summary>
        public int CurrentRowAnchorIndex { get; set; }

        public int CurrentColumnAnchorIndex { get; private set; }

        protected EvaluationExportServiceEvaluationItemBase(IEvaluationExportImageCreator evaluationExportImageCreator)
        {
            // Rejecting null here makes a missing image creator fail at construction rather than
            // on the first image request.
            if (evaluationExportImageCreator == null)
            {
                throw new ArgumentNullException(nameof(evaluationExportImageCreator));
            }

            _evaluationExportImageCreator = evaluationExportImageCreator;
        }

        /// <summary>
        /// Overwrites both anchors, unlike AddCurrentAnchorIndex, which offsets them from their
        /// current values.
        /// </summary>
        protected void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            CurrentRowAnchorIndex = offsetRow;
            CurrentColumnAnchorIndex = offsetColumn;
        }

        public void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            CurrentRowAnchorIndex += offsetRow;
            CurrentColumnAnchorIndex += offsetColumn;
        }

        protected void AddTitleToWorksheet(SpreadsheetWorksheet worksheet, string name,
            bool isGxPPublishedProcedure, EvaluationExportGxPMode exportGxPMode)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, name);

            // In GxP mode an extra row holds the label, with the Yes/No value in the next column.
            if (exportGxPMode.IsGxPMode)
            {
                AddCurrentAnchorIndex(1, 0);
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Included in regulated procedure");
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, isGxPPublishedProcedure ? "Yes" : "No");
            }

            // Leaves one empty row after the last title row. Starting at row 0 without GxP mode,
            // content starts at row 2. With GxP mode the flag sits on row 1 and content starts at
            // row 3.
            AddCurrentAnchorIndex(2, 0);
        }

        /// <summary>
        /// The anchor is not moved here, so the caller must advance it past the table before adding
        /// anything below.
        /// </summary>
        protected void AddTableToWorksheet(SpreadsheetWorksheet worksheet, SpreadsheetDataTable table)
        {
            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);
            worksheet.AutoFitColumnWidths(CurrentColumnAnchorIndex, table);
        }

        protected void AddThumbnailsToWorksheet(SpreadsheetWorksheet worksheet, IEnumerable<MemoryStream> imageStreams, ExportImagePosition imagePosition, int imagesPerRow)
        {
            // Images are placed by pixel position, so the anchor row is converted to a y
            // coordinate.
            var y = SpreadsheetUnitConverter.ConvertRowsToYPixels(CurrentRowAnchorIndex);
            // OneRow removes the per-row limit so all images share a single row. Otherwise each
            // row holds at most imagesPerRow images.
            var atMost = imagePosition == ExportImagePosition.OneRow
                ? int.MaxValue
                : imagesPerRow;
            var imageSheetDimensions = worksheet.InsertImageRows(y, 10, atMost, imageStreams);
            // Moves the anchor past the image rows plus one spacer row. Two image rows, for
            // example, move it down by 3.
            var offset = 1 + imageSheetDimensions.RowCount;
            AddCurrentAnchorIndex(offset, 0);
        }

        protected SpreadsheetWorksheet AddWorksheet(string itemName, bool isGxPPublishedProcedure, EvaluationExportGxPMode exportGxPMode, SpreadsheetWorkbook workbook)
        {
            var worksheet = workbook.AddWorksheet(itemName);
            SetCurrentAnchorIndex(0, 0);
            AddTitleToWorksheet(worksheet, itemName, isGxPPublishedProcedure, exportGxPMode);
            return worksheet;
        }

        protected void CreateThumbnailImages(IImageViewModelCollectionCreator viewModel,
                    ExportImageSize imageSize, bool isExcludedDataShown, ExportImagePosition imagePosition, int imagesPerRow,
                    IEnumerable<string> selectedGroupKeys, SpreadsheetWorksheet worksheet)
        {
            // No group number map is passed. Only the streams of the selected thumbnails are kept,
            // and they are materialized before placement.
            var imageStreams = CreateThumbnailImages(viewModel, imageSize, isExcludedDataShown, selectedGroupKeys, null).Select(t => t.MemoryStream).ToList();
            AddThumbnailsToWorksheet(worksheet, imageStreams, imagePosition, imagesPerRow);
        }

        protected IReadOnlyCollection<ThumbnailImageAndGroup> CreateThumbnailImages(IImageViewModelCollectionCreator viewModel,
            ExportImageSize imageSize, bool isExcludedDataShown,
            IEnumerable<string> selectedGroupKeys, Dictionary<string, int> groupKeyToNumberMap)
        {

            // The export size is mapped to a chart size first, so an unknown size throws before
            // any rendering starts.
            var thumbnailsAndGroups = _evaluationExportImageCreator.Create(viewModel, GetThumbnailSize(imageSize), isExcludedDataShown, groupKeyToNumberMap);
            var selectedItems = GetSelectedThumbnails(selectedGroupKeys, thumbnailsAndGroups);
            return selectedItems;
        }

        protected MemoryStream CreateImage(IEvaluationExportImageCreatorChart imageCreatorChart, string key, ThumbnailChartSize chartSize)
        {
            return _evaluationExportImageCreator.Create(imageCreatorChart, key, chartSize);
        }

        protected MemoryStream CreateImage(object viewModel, int width, int height)
        {
            return _evaluationExportImageCreator.RenderImage(viewModel, width, height);
        }

        protected MemoryStream CreateImage(IImageViewModel viewModel)
        {
            return _evaluationExportImageCreator.RenderImage(viewModel);
        }

        protected List<MemoryStream> CreateImages(Func<ImageMemoryStreamCollection> batchFunction)
        {
            return _evaluationExportImageCreator.CreateImages(batchFunction);
        }

        protected static IReadOnlyCollection<ThumbnailImageAndGroup> GetSelectedThumbnails(IEnumerable<string> selectedGroupKeys, IReadOnlyCollection<ThumbnailImageAndGroup> thumbnailsAndGroups)
        {
            // A null key set means no filtering and returns the collection as given. An empty set
            // selects nothing.
            if (selectedGroupKeys == null)
            {
                return thumbnailsAndGroups;
            }

            // The set gives constant-time lookups and collapses duplicate keys. The filter keeps
            // the thumbnails in their original order.
            var keyMap = new HashSet<string>(selectedGroupKeys);
            var selectedItems = thumbnailsAndGroups.Where(t => keyMap.Contains(t.GroupKey)).ToList();
            return selectedItems;
        }

        protected void Invoke(Action action)
        {
            _evaluationExportImageCreator.Invoke(action);
        }

        private static ThumbnailChartSize GetThumbnailSize(ExportImageSize size)
        {
            // Each export size maps to the chart size of the same name. Any other value throws, so
            // a new size needs a case here.
            switch (size)
            {
                case ExportImageSize.Small:
                    return ThumbnailChartSize.Small;
                case ExportImageSize.Medium:
                    return ThumbnailChartSize.Medium;
                case ExportImageSize.Large:
                    return ThumbnailChartSize.Large;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size), size, null);
            }
        }
    }
}
