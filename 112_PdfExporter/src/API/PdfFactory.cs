/*
 * Public entry point that returns an EO.Pdf-backed document, passing the target stream and
 * millimetre margins straight through.
 */
using PdfExporter.EOImplementation;
using System.IO;

namespace PdfExporter.API
{
    public class PdfFactory
    {
        public IPdfDocument Create(Stream targetStream, float leftMargin, float topMargin, float rightMargin, float bottomMargin)
        {
            return new EOPdfFactory().Create(targetStream, leftMargin, topMargin, rightMargin, bottomMargin);
        }
    }
}
