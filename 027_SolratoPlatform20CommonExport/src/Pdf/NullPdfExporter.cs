/*
 * Implementation that ignores its arguments and leaves the stream untouched.
 */
using System.IO;

namespace Solrato.Platform20.Common.Export.Pdf
{
    public class NullPdfExporter : IHtmlToPdfExporter
    {
        public void ExportToStream(string html, Stream stream)
        {
        }
    }
}
