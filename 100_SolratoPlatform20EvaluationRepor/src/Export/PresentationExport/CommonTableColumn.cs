/*
 * Column definition for presentation tables. It holds header text, width, both alignments and a
 * row-to-text function, and builds a paragraph for the header and for each cell. Both fonts are 8
 * point Arial; header text is white and ordinary cell text is black.
 */
using System;
using System.Drawing;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport
{
    public class CommonTableColumn<T> : ITableShapeColumn<T>
    {
        private const string FontName = "Arial"; 
        
        private readonly TextDescription _fontTableHeader = new TextDescription(FontName, 8, Color.White);
        private readonly TextDescription _fontTableCell = new TextDescription(FontName, 8, Color.Black);
        private readonly string _headerText;
        private readonly Func<T, string> _cellValueFinder;
        private readonly TextAlign _headerAlignment;
        private readonly TextAlign _cellAlignment;

        /// <summary>
        /// When set, this column's cells use the white header font, so the column reads as a header
        /// down its length.
        /// </summary>
        public bool IsRowHeader { get; }

        public int Width { get; }

        /// <summary>
        /// Both alignments default to left, and the column is an ordinary data column unless
        /// rowHeader is passed as true.
        /// </summary>
        public CommonTableColumn(string headerText, int width, Func<T, string> cellValueFinder, TextAlign headerAlignment = TextAlign.Left, TextAlign cellAlignment = TextAlign.Left, bool rowHeader = false)
        {
            _headerText = headerText;
            IsRowHeader = rowHeader;
            Width = width;
            _cellValueFinder = cellValueFinder;
            _headerAlignment = headerAlignment;
            _cellAlignment = cellAlignment;
        }

        public PresentationParagraph HeaderContent()
        {
            return new PresentationParagraph(_headerAlignment)
                .Append(_headerText, _fontTableHeader);
        }

        public PresentationParagraph CellContent(T row)
        {
            // The value function is invoked on every call and its result is not cached.
            return new PresentationParagraph(_cellAlignment)
                .Append(_cellValueFinder.Invoke(row), IsRowHeader ? _fontTableHeader : _fontTableCell);
        }
    }
}
