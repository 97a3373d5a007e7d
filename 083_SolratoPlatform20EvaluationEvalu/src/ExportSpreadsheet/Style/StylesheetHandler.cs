/*
 * Builds the workbook stylesheet from scratch and then exposes a NumberingFormatHandler over it.
 * Initialize must be called before NumberingFormatHandler is used, since the property is null
 * until then.
 */
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    /// <summary>
    /// Creates the workbook's stylesheet: regular and bold fonts, one fill and border, and the cell
    /// formats 0 (regular) and 1 (bold) that the worksheets rely on.
    /// </summary>
    internal class StylesheetHandler
    {
        private readonly WorkbookPart _workbookPart;

        public StylesheetHandler(WorkbookPart workbookPart)
        {
            _workbookPart = workbookPart;
        }

        public NumberingFormatHandler NumberingFormatHandler { get; private set; }

        public void Initialize()
        {
            // An existing styles part is reused, but its stylesheet is replaced entirely.
            var stylesPart = _workbookPart.WorkbookStylesPart ?? _workbookPart.AddNewPart<WorkbookStylesPart>();
            var cellStyleFormats = new CellStyleFormats(CellFormatCreator.Create(0U, 0U, false)) { Count = 1 };
            // Entry 1 differs from entry 0 only in using font 1.
            var cellFormats = new CellFormats(CellFormatCreator.Create(0U, 0U, false), CellFormatCreator.Create(0U, 1U, false)) { Count = 2 };
            stylesPart.Stylesheet = new Stylesheet(
                new NumberingFormats { Count = 0 },
                FontsCreator.Create(),
                FillsCreator.Create(),
                BordersCreator.Create(),
                cellStyleFormats,
                cellFormats);
            stylesPart.Stylesheet.Save();

            // The handler works on this same Stylesheet instance, so the formats it adds extend
            // the one saved here.
            NumberingFormatHandler = new NumberingFormatHandler(stylesPart.Stylesheet);
        }
    }
}
