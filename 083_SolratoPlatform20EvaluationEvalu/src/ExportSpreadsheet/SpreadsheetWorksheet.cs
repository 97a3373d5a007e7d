using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Column;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Image;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet
{
    /// <summary>
    /// Thin facade over one worksheet part. Every insert saves the worksheet at once, which favours
    /// correctness over speed when there are many cells.
    /// </summary>
    public class SpreadsheetWorksheet
    {
        private readonly WorksheetPart _worksheetPart;
        private readonly SharedStringTablePartWithCache _sharedStringTablePartWithCache;
        private readonly ImageHandler _imageHandler;
        private readonly NumberingFormatHandler _numberingFormatHandler;
        private readonly TableHandler _tableHandler;
        private readonly ColumnHandler _columnHandler;

        internal ImageHandler ImageHandler => _imageHandler;

        internal TableHandler TableHandler => _tableHandler;

        internal SpreadsheetWorksheet(
            WorkbookPart workbookPart,
            SharedStringTablePartWithCache sharedStringTablePartWithCache,
            string name,
            NumberingFormatHandler numberingFormatHandler,
            TableAppendRowsMode appendRowsMode)
        {
            _worksheetPart = CreateWorksheetPart(workbookPart, name);
            _sharedStringTablePartWithCache = sharedStringTablePartWithCache;

            // Initialize handlers for the interacting with the features of the worksheet part.
            _imageHandler = new ImageHandler(_worksheetPart);
            // The numbering format handler belongs to the workbook, so styles created here are
            // shared with other sheets.
            _numberingFormatHandler = numberingFormatHandler;
            _tableHandler = new TableHandler(
                _worksheetPart,
                _sharedStringTablePartWithCache,
                _numberingFormatHandler,
                appendRowsMode);
            _columnHandler = new ColumnHandler(_worksheetPart);
        }

        private static WorksheetPart CreateWorksheetPart(WorkbookPart workbookPart, string name)
        {
            var newWorksheetPart = workbookPart.AddNewPart<WorksheetPart>();
            // Create a minimum number of parts for the worksheet.
            newWorksheetPart.Worksheet = new Worksheet(new SheetData());
            // Saved before it is registered in Sheets, so the part already holds valid XML.
            newWorksheetPart.Worksheet.Save();

            var sheets = workbookPart.Workbook.GetFirstChild<Sheets>();
            var existingSheetNames = new HashSet<string>(sheets.OfType<Sheet>().Select(s => s.Name.Value));
            // Existing names are passed in so that the new name does not collide with a sheet
            // already in the workbook.
            var uniqueName = StringHelpers.CreateValidWorksheetName(existingSheetNames, name);
            var sheet = new Sheet
            {
                Id = workbookPart.GetIdOfPart(newWorksheetPart),
                SheetId = 1u + sheets.Elements<Sheet>().Select(s => s.SheetId.Value).DefaultIfEmpty().Max(),
                Name = uniqueName
            };
            sheets.AppendChild(sheet);
            workbookPart.Workbook.Save();

            return newWorksheetPart;
        }

        /// <summary>Inserts a cell into the worksheet.</summary>
        public void InsertCell(int rowIndex, int columnIndex, string cellText)
        {
            InsertCell(rowIndex, columnIndex, cellText, false);
        }

        public void InsertCell(int rowIndex, int columnIndex, string cellText, bool isBold)
        {
            var stringIndex = StringHelpers.InsertSharedStringItem(_sharedStringTablePartWithCache, cellText);
            var cell = InsertCell(rowIndex, columnIndex);

            cell.CellValue = new CellValue(stringIndex.ToString(CultureInfo.InvariantCulture));
            cell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
            if (isBold)
            {
                // Style index 1 is taken to be the bold cell format set up by StylesheetHandler;
                // this depends on the order in which it creates formats.
                cell.StyleIndex = 1;
            }

            _worksheetPart.Worksheet.Save();
        }

        public void InsertCell(int rowIndex, int columnIndex, int value)
        {
            var cell = InsertCell(rowIndex, columnIndex);

            cell.CellValue = CellValueCreator.CreateNumber(value);
            cell.DataType = new EnumValue<CellValues>(CellValues.Number);

            _worksheetPart.Worksheet.Save();
        }

        public void InsertCell(int rowIndex, int columnIndex, double value, string customFormat)
        {
            var cell = InsertCell(rowIndex, columnIndex);

            cell.CellValue = CellValueCreator.CreateNumber(value);
            cell.DataType = new EnumValue<CellValues>(CellValues.Number);
            // Every call asks the handler for a style for this format; whether equal formats are
            // reused depends on the handler.
            cell.StyleIndex = _numberingFormatHandler.CreateStyle(null, customFormat, 0u, false);

            _worksheetPart.Worksheet.Save();
        }

        /// <summary>
        /// Returns the existing cell at this location if there is one, so a second insert
        /// overwrites its value instead of adding a duplicate.
        /// </summary>
        /// <summary>
        /// Writes a text cell into the worksheet model only; Save writes the worksheet part.
        /// </summary>
        public void InsertCellWithoutSaving(int rowIndex, int columnIndex, string cellText)
        {
            var stringIndex = StringHelpers.InsertSharedStringItem(_sharedStringTablePartWithCache, cellText);
            var cell = InsertCell(rowIndex, columnIndex);
            cell.CellValue = new CellValue(stringIndex.ToString(CultureInfo.InvariantCulture));
            cell.DataType = new EnumValue<CellValues>(CellValues.SharedString);
        }

        /// <summary>
        /// Writes a number cell into the worksheet model only; Save writes the worksheet part.
        /// </summary>
        public void InsertCellWithoutSaving(int rowIndex, int columnIndex, double value, string customFormat)
        {
            var cell = InsertCell(rowIndex, columnIndex);
            cell.CellValue = CellValueCreator.CreateNumber(value);
            cell.DataType = new EnumValue<CellValues>(CellValues.Number);
            cell.StyleIndex = _numberingFormatHandler.CreateStyle(null, customFormat, 0u, false);
        }

        public void Save()
        {
            _worksheetPart.Worksheet.Save();
        }

        /// <summary>0-based index of the last row that holds cells (0 for an empty sheet).</summary>
        public int GetLastUsedRowIndex() =>
            (int)_worksheetPart.Worksheet.GetFirstChild<SheetData>().Elements<Row>().Select(r => r.RowIndex.Value).DefaultIfEmpty(1u).Max() - 1;

        private Cell InsertCell(int rowIndex, int columnIndex)
        {
            var worksheet = _worksheetPart.Worksheet;
            var sheetData = worksheet.GetFirstChild<SheetData>();

            var cellLocation = new CellLocation(rowIndex, columnIndex);

            // Find the row or create it.
            var row = RowHelpers.FindOrCreateRow(sheetData, rowIndex);

            // Assumes every cell has a CellReference; a cell without one would throw here.
            var existingCell = row.Elements<Cell>().FirstOrDefault(c => new CellLocation(c.CellReference.Value).Equals(cellLocation));
            if (existingCell != null)
            {
                return existingCell;
            }

            // Find next cell.
            var cellAfterThisOne = row.Elements<Cell>().FirstOrDefault(cell => new CellLocation(cell.CellReference.Value).CompareTo(cellLocation) > 0);
            var newCell = new Cell { CellReference = cellLocation.ToString() };
            // Cells in a row must stay in column order for the file to be valid; when
            // cellAfterThisOne is null, InsertBefore appends at the end.
            row.InsertBefore(newCell, cellAfterThisOne);

            return newCell;
        }

        /// <summary>Inserts an image into a worksheet.</summary>
        /// <param name="rowIndex">
        ///     0-based index of the row. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="columnIndex">
        ///     0-based index of the column. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="image">Image. Must be a bitmap (such as a PNG).</param>
        public void InsertImage(int rowIndex, int columnIndex, System.Drawing.Image image)
        {
            _imageHandler.InsertImage(rowIndex, columnIndex, image);
        }

        /// <summary>Inserts an image into a worksheet.</summary>
        /// <param name="rowIndex">
        ///     0-based index of the row. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="columnIndex">
        ///     0-based index of the column. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="imageStream">
        ///  Stream of the image. Must be a bitmap (such as a PNG).
        ///  The image will be automatically scaled to fit within the row height.
        /// </param>
        public void InsertImageFitRowHeight(int rowIndex, int columnIndex, Stream imageStream)
        {
            _imageHandler.InsertImageFitRowHeight(rowIndex, columnIndex, imageStream);
        }

        /// <summary>Inserts an image into a worksheet.</summary>
        /// <param name="rowIndex">
        ///     0-based index of the row. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="columnIndex">
        ///     0-based index of the column. The bottom-left corner of the image will be here.
        /// </param>
        /// <param name="path">
        ///     Absolute path to the image file. Must be a bitmap (such as a PNG).
        /// </param>
        public void InsertImage(int rowIndex, int columnIndex, string path)
        {
            _imageHandler.InsertImage(rowIndex, columnIndex, path);
        }

        /// <summary>Inserts rows of images.</summary>
        /// <param name="rowOffsetPixels">
        ///     Offset which will determine where the images start below the existing rows in the worksheet.
        ///     E.g. Set to 10 to have a 1cm empty space below the bottom of the existing rows.
        /// </param>
        /// <param name="columnOffsetPixels">
        ///     Offset which will determine where the first images column starts to the right of the existing columns in the worksheet.
        ///     E.g. Set to 38 to have a 1cm empty space on the right side of the existing columns.
        /// </param>
        /// <param name="imagesPerRow">Number of images to insert beside each other in a row.</param>
        /// <param name="imageStreams">
        ///     Streams containing the image data.
        ///     Must be ordered by row first and second by columns in a row (from left to right).
        ///     Must have the format of a bitmap (such as a PNG).
        /// </param>
        public SpreadsheetImageCounts InsertImageRows(
            int rowOffsetPixels,
            int columnOffsetPixels,
            int imagesPerRow,
            IEnumerable<Stream> imageStreams)
        {
            return _imageHandler.InsertImageRows(rowOffsetPixels, columnOffsetPixels, imagesPerRow, imageStreams);
        }

        public void AppendTable(int rowIndex, int columnIndex, SpreadsheetDataTable table)
        {
            _tableHandler.AppendTable(rowIndex, columnIndex, table);
        }

        public void SetColumnWidth(int columnIndex, int numberOfCharacters)
        {
            _columnHandler.SetColumnWidth(columnIndex, numberOfCharacters);
        }

        /// <summary>
        /// Sets widths for consecutive columns from columnIndex on, using at least 10 characters,
        /// or 20 for dates, and widening to the longest header.
        /// </summary>
        public void AutoFitColumnWidths(int columnIndex, SpreadsheetDataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }

            for (int i = 0; i < table.Columns.Count; i++)
            {
                SpreadsheetDataColumn column = table.Columns[i];

                int maxNumberOfCharactersInColumn = 10;

                if (column.ColumnType == SpreadsheetDataColumnType.Date)
                {
                    maxNumberOfCharactersInColumn = 20;
                }

                if (column.TopHeader != null && column.TopHeader.Length > maxNumberOfCharactersInColumn)
                {
                    maxNumberOfCharactersInColumn = column.TopHeader.Length;
                }

                if (column.Header != null && column.Header.Length > maxNumberOfCharactersInColumn)
                {
                    maxNumberOfCharactersInColumn = column.Header.Length;
                }

                this.SetColumnWidth(columnIndex + i, maxNumberOfCharactersInColumn);
            }
        }
    }
}
