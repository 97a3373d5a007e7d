/*
 * Width provider for fixed-width columns. It reports IsDefinedWidth as true, so shared-width
 * columns subtract this width before dividing up the remaining page width.
 */
using PdfExporter.API;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    internal class DefinedColumnWidthProvider : IColumnWidthProvider
    {
        internal DefinedColumnWidthProvider(float columnWidth)
        {
            ColumnWidth = columnWidth;
        }

        public bool IsDefinedWidth => true;

        public float ColumnWidth { get; }
    }
}
