/*
 * Contract for building a PDF by appending content in order, with page breaks, metadata and text
 * stamped on every page; the EO implementation writes the file when disposed.
 */
using System;

namespace PdfExporter.API
{
    public interface IPdfDocument : IDisposable
    {
		int CurrentPage();
        void AppendMetaData(string author, string title);
		void Append(PdfParagraph text);
		void AppendCentered(PdfParagraph text);
		void Append(PdfParagraph text, Offset offset);
        void Append(PdfEmptyLine content);
        /// <summary>
        /// A rowHeight or padding of zero or less keeps the renderer's default for every cell.
        /// </summary>
        void Append(PdfTable table, float rowHeight = -1, float padding = -1);
        void Append(PdfImage image);
        void Append(PdfInlineImage image);
     	void AppendPageBreak();
        /// <summary>
        /// The callback receives the 1-based page number and the total page count, and returns the
        /// text to place on that page.
        /// </summary>
        void AppendOnEveryPage(Func<int, int, PdfFixedParagraph> item);
    }
}
