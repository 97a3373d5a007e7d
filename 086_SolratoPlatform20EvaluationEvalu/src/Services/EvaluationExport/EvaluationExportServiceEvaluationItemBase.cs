/*
 * Writes one evaluation item into a spreadsheet worksheet by moving a row/column cursor (the
 * anchor) down the sheet and placing a title, tables and thumbnail images at it. AddWorksheet must
 * come first, since it creates the sheet, resets the cursor to (0, 0) and writes the title. After
 * that, each Add* step writes at the current anchor. Image work goes to the injected
 * IEvaluationExportImageCreator. The thumbnail path maps the export size to a chart size, has the
 * creator render one thumbnail per group, keeps only the selected groups and then inserts their
 * streams.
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

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    internal abstract class EvaluationExportServiceEvaluationItemBase
    {
        /// <summary>
        /// Gets every image render and Invoke call in this class.
        /// </summary>
        private readonly IEvaluationExportImageCreator _evaluationExportImageCreator;

        /// <summary>
        /// The row has a public setter so outside code can move it directly, while the column
        /// changes only through the methods here.
        /// </summary>
        public int CurrentRowAnchorIndex { get; set; }
        public int CurrentColumnAnchorIndex { get; private set; }

        protected EvaluationExportServiceEvaluationItemBase(IEvaluationExportImageCreator evaluationExportImageCreator)
        {
            if (evaluationExportImageCreator == null)
            {
                throw new ArgumentNullException("evaluationExportImageCreator");
            }
            _evaluationExportImageCreator = evaluationExportImageCreator;
        }

        protected void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            CurrentRowAnchorIndex = offsetRow;
            CurrentColumnAnchorIndex = offsetColumn;
        }

        /// <summary>
        /// Moves the anchor relative to where it is; negative offsets move it up or left.
        /// </summary>
        public void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            CurrentRowAnchorIndex += offsetRow;
            CurrentColumnAnchorIndex += offsetColumn;
        }

        /// <summary>
        /// Writes the name at the anchor and moves down two rows, so one blank row follows the
        /// title. Example at row 0: outside GxP mode the title is on row 0 and the next content
        /// goes on row 2. In GxP mode a "Yes"/"No" row is added on row 1 and content starts on row
        /// 3.
        /// </summary>
        protected void AddTitleToWorksheet(SpreadsheetWorksheet worksheet, string name, bool isGxPPublishedProcedure,
            EvaluationExportGxPMode exportGxPMode)
        {
            worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, name);

            if (exportGxPMode.IsGxPMode)
            {
                AddCurrentAnchorIndex(1, 0);
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, "Included in regulated procedure");
                worksheet.InsertCell(CurrentRowAnchorIndex, CurrentColumnAnchorIndex + 1, isGxPPublishedProcedure ? "Yes" : "No");
            }

            AddCurrentAnchorIndex(2, 0);
        }

        /// <summary>
        /// Does not move the anchor, so a caller that writes below the table must advance the row
        /// itself.
        /// </summary>
        protected void AddTableToWorksheet(SpreadsheetWorksheet worksheet, SpreadsheetDataTable table)
        {
            worksheet.AppendTable(CurrentRowAnchorIndex, CurrentColumnAnchorIndex, table);
            worksheet.AutoFitColumnWidths(CurrentColumnAnchorIndex, table);
        }

        /// <summary>
        /// Turns the anchor row into a pixel offset for placing images. For StackedVertical the
        /// per-row count passed is int.MaxValue and imagesPerRow is ignored. Afterwards the anchor
        /// drops by the row count the worksheet reports plus one.
        /// </summary>
        protected void AddThumbnailsToWorksheet(SpreadsheetWorksheet worksheet,
            IEnumerable<MemoryStream> imageStreams,
            ExportImagePosition imagePosition,
            int imagesPerRow)
        {
            var yPos = SpreadsheetUnitConverter.ConvertRowsToYPixels(CurrentRowAnchorIndex);

            var imageNumberPerRow = imagePosition == ExportImagePosition.StackedVertical ? int.MaxValue : imagesPerRow;
            var imageOffset = worksheet.InsertImageRows(yPos, 10, imageNumberPerRow, imageStreams);
            AddCurrentAnchorIndex(1 + imageOffset.RowCount, 0);
        }

        /// <summary>
        /// Resets the anchor to (0, 0) because each new worksheet starts its layout at the top
        /// left.
        /// </summary>
        protected SpreadsheetWorksheet AddWorksheet(string itemName, bool isGxPPublishedProcedure,
            EvaluationExportGxPMode exportGxPMode, SpreadsheetWorkbook workbook)
        {
            var worksheet = workbook.AddWorksheet(itemName);
            SetCurrentAnchorIndex(0, 0);
            AddTitleToWorksheet(worksheet, itemName, isGxPPublishedProcedure, exportGxPMode);

            return worksheet;
        }

        /// <summary>
        /// Passes no group-number map, and turns the streams into a list before inserting them into
        /// the sheet.
        /// </summary>
        protected void CreateThumbnailImages(IImageViewModelCollectionCreator viewModel, ExportImageSize imageSize, bool isExcludedDataShown,
            ExportImagePosition imagePosition, int imagesPerRow, IEnumerable<string> selectedGroupKeys, SpreadsheetWorksheet worksheet)
        {
            var imageStreams = CreateThumbnailImages(viewModel, imageSize, isExcludedDataShown, selectedGroupKeys, null)
                    .Select(t => t.MemoryStream)
                    .ToList();

            AddThumbnailsToWorksheet(worksheet, imageStreams, imagePosition, imagesPerRow);
        }

        protected IReadOnlyCollection<ThumbnailImageAndGroup> CreateThumbnailImages(IImageViewModelCollectionCreator viewModel, ExportImageSize imageSize, bool isExcludedDataShown,
            IEnumerable<string> selectedGroupKeys, Dictionary<string, int> groupKeyToNumberMap)
        {
            var thumbnailsAndGroups = _evaluationExportImageCreator.Create(viewModel, GetThumbnailSize(imageSize), isExcludedDataShown, groupKeyToNumberMap);

            return GetSelectedThumbnails(selectedGroupKeys, thumbnailsAndGroups);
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

        /// <summary>
        /// A null key list means no filter, and the creator's collection is returned as it is.
        /// Otherwise the order is kept and only items whose GroupKey is in the set remain. Keys
        /// {"A"} over groups A, B, A give both A items. An empty key list gives an empty result.
        /// </summary>
        protected static IReadOnlyCollection<ThumbnailImageAndGroup> GetSelectedThumbnails(IEnumerable<string> selectedGroupKeys,
            IReadOnlyCollection<ThumbnailImageAndGroup> thumbnailsAndGroups)
        {
            if (selectedGroupKeys == null)
            {
                return thumbnailsAndGroups;
            }

            var keyMap = new HashSet<string>(selectedGroupKeys);
            var thumbnails = thumbnailsAndGroups.Where(t => keyMap.Contains(t.GroupKey)).ToList();

            return thumbnails;
        }

        protected void Invoke(Action action)
        {
            _evaluationExportImageCreator.Invoke(action);
        }

        /// <summary>
        /// Maps each export size to the chart size of the same name. Any other enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static ThumbnailChartSize GetThumbnailSize(ExportImageSize size)
        {
            switch (size)
            {
                case ExportImageSize.Small:
                    return ThumbnailChartSize.Small;
                case ExportImageSize.Medium:
                    return ThumbnailChartSize.Medium;
                case ExportImageSize.Large:
                    return ThumbnailChartSize.Large;
                default:
                    throw new ArgumentOutOfRangeException("size", size, null);
            }
        }
    }
}
