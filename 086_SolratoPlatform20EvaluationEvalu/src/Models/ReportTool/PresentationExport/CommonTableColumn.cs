/*
 * Describes one column of a presentation table. Each column has fixed header text, a width and a
 * function that turns a row object into cell text. The header and each cell are wrapped in
 * paragraphs with their own alignment. All text is 8-point Arial: white for the header, black for
 * cells. Row-header columns also use the header font for their cells.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;
using System.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport
{
    public class CommonTableColumn<T> : ITableShapeColumn<T>
    {
        private const string FontName = "Arial";
        private readonly TextDescription _fontTableHeader = new TextDescription(FontName, 8, Color.White);
        private readonly TextDescription _fontTableCell = new TextDescription(FontName, 8, Color.Black);
        private readonly string _headerText;
        /// <summary>
        /// Called once per CellContent call with that row, and the string it returns becomes the
        /// cell text unchanged.
        /// </summary>
        private readonly Func<T, string> _cellValueFinder;
        private readonly TextAlign _headerAlignment;
        private readonly TextAlign _cellAlignment;
        public bool IsRowHeader { get; }
        public int Width { get; }

        public CommonTableColumn(string headerText, int width, Func<T, string> cellValueFinder,
            TextAlign headerAlignment = TextAlign.Left, TextAlign cellAlignment = TextAlign.Left, bool rowHeader = false)
        {
            _headerText = headerText;
            IsRowHeader = rowHeader;
            Width = width;
            _cellValueFinder = cellValueFinder;
            _headerAlignment = headerAlignment;
            _cellAlignment = cellAlignment;
        }

        public PresentationParagraph HeaderContent()
            => new PresentationParagraph(_headerAlignment).Append(_headerText, _fontTableHeader);

        public PresentationParagraph CellContent(T row)
            => new PresentationParagraph(_cellAlignment).Append(_cellValueFinder(row), IsRowHeader ? _fontTableHeader : _fontTableCell);
    }
}
