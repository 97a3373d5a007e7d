/*
 * Contract for rendering an HTML string as PDF into a given stream.
 */
using System.IO;

namespace Solrato.Platform20.Common.Export.Pdf
{
    public interface IHtmlToPdfExporter
    {
        void ExportToStream(string html, Stream stream);
    }
}
