/*
 * Holds one named entry of a report, either as text or as bytes; FileName is its key in the report
 * and its path in the zip.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.ErrorReport
{
    public class SubReport
    {
        public SubReport(string fileName, string content)
        {
            FileName = fileName;
            Content = content;
        }

        public SubReport(string fileName, byte[] binaryContent)
        {
            FileName = fileName;
            BinaryContent = binaryContent;
        }

        public string FileName { get; }

        public string Content { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "The intended use of this property requires an array to be returned and would be hard to use other options in this case")]
        public byte[] BinaryContent { get; }

        /// <summary>
        /// SaveAsZip uses this to write raw bytes as octet-stream, or otherwise Content as UTF-16
        /// text.
        /// </summary>
        public bool IsBinary => BinaryContent != null;
    }
}
