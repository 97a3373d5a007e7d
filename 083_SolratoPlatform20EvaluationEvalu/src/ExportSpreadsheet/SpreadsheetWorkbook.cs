/*
 * Creates a new Open XML spreadsheet on a stream or a file path and sets up the workbook, the
 * sheet list, the shared string table and the stylesheet before any worksheet exists. Every
 * worksheet it adds gets the same workbook part, the same cached shared string table and the same
 * numbering format handler, so strings and styles are shared across sheets. The two add methods
 * differ only in the row append mode they pass on. After Dispose the document field is null, so
 * Author and Stylesheet can no longer be used.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet
{
    public class SpreadsheetWorkbook : IDisposable
    {
        private SpreadsheetDocument _spreadSheet;
        /// <summary>
        /// Created once in InitializeSpreadsheet and handed to every worksheet, so text written on
        /// any sheet goes through this one table.
        /// </summary>
        private SharedStringTablePartWithCache _sharedStringTablePartWithCache;
        private StylesheetHandler _stylesheetHandler;
        private bool _disposed;
        
        /// <summary>Spreadsheet document author.</summary>
        public string Author
        {
            // Author reads and writes the Creator core property of the underlying package.
            get { return _spreadSheet.Package.PackageProperties.Creator; }
            set { _spreadSheet.Package.PackageProperties.Creator = value; }
        }

        internal Stylesheet Stylesheet
        {
            // First throws InvalidOperationException if the workbook has no WorkbookStylesPart.
            get { return _spreadSheet.WorkbookPart.GetPartsOfType<WorkbookStylesPart>().First().Stylesheet; }
        }

        public SpreadsheetWorkbook(Stream stream)
        {
            // Both constructors run the same initialization, so a workbook from a stream and one
            // from a path have the same starting parts.
            _spreadSheet = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook);
            InitializeSpreadsheet();
        }

        public SpreadsheetWorkbook(string absolutePath)
        {
            _spreadSheet = SpreadsheetDocument.Create(absolutePath, SpreadsheetDocumentType.Workbook);
            InitializeSpreadsheet();
        }

        private void InitializeSpreadsheet()
        {
            var workbookPart = _spreadSheet.AddWorkbookPart();
            // The Sheets element added next must exist, because SpreadsheetWorksheet looks it up
            // with GetFirstChild to register each new sheet and pick its SheetId.
            workbookPart.Workbook = new Workbook();

            // Create a minimum number of parts for the workbook.
            _spreadSheet.WorkbookPart.Workbook.AppendChild(new Sheets());

            // Add the shared string table.
            var sharedStringTablePart = workbookPart.AddNewPart<SharedStringTablePart>();
            sharedStringTablePart.SharedStringTable = new SharedStringTable();
            // The SharedStringTable must be assigned before the part is wrapped, since the wrapper
            // is given the part as it stands at this point.
            _sharedStringTablePartWithCache = new SharedStringTablePartWithCache(sharedStringTablePart);

            // Initialize the stylesheet.
            _stylesheetHandler = new StylesheetHandler(workbookPart);
            // The stylesheet handler is set up once per workbook, and its NumberingFormatHandler
            // is shared by every worksheet added later.
            _stylesheetHandler.Initialize();
        }

        /// <summary>Adds a worksheet to the workbook.</summary>
        public SpreadsheetWorksheet AddWorksheet(string name)
        {
            // Only null is rejected here; SpreadsheetWorksheet turns other names into valid names
            // that are unique among the existing sheets.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            return new SpreadsheetWorksheet(
                _spreadSheet.WorkbookPart,
                _sharedStringTablePartWithCache,
                name,
                _stylesheetHandler.NumberingFormatHandler,
                TableAppendRowsMode.AllowAddingNewCellsToExistingRows);
        }

        /// <summary>
        ///  Adds a worksheet to the workbook.
        ///  Faster performance on worksheets will be achieved, appending new cells is forbidden on existing rows.
        /// </summary>
        public SpreadsheetWorksheet AddWorksheetAssumeAllCellsAreAddedToNewRowsToImprovePerformance(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // This mode is meant for callers that add every cell to a row that does not exist yet;
            // existing rows do not receive new cells in this mode.
            return new SpreadsheetWorksheet(
                _spreadSheet.WorkbookPart,
                _sharedStringTablePartWithCache,
                name,
                _stylesheetHandler.NumberingFormatHandler,
                TableAppendRowsMode.AssumeAllCellsAreAddedToNewRowsToImprovePerformance);
        }

        public void Dispose()
        {
            Dispose(true);
            // There is no finalizer in this class, but suppressing finalization keeps the standard
            // pattern intact for derived classes.
            GC.SuppressFinalize(obj: this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here without doing anything.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The document is disposed only on the explicit Dispose path; when disposing is
                // false the field is just cleared.
                _spreadSheet?.Dispose();
            }

            _spreadSheet = null;

            _disposed = true;
        }
    }
}
