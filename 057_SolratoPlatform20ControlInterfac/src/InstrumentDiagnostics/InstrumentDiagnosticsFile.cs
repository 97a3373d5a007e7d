using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics
{
    /// <summary>
    ///     Defines a file entity for instrument diagnostics. It provides in-memory access to the files.
    /// </summary>
    public class InstrumentDiagnosticsFile
    {
        #region Constructors

        public InstrumentDiagnosticsFile(string fileName, string textContent)
        {
            this.FileName = fileName;
            this.TextContent = textContent;
            // Construction time with the local offset, not the file's own time.
            this.Timestamp = DateTimeOffset.Now;
        }

        public InstrumentDiagnosticsFile(string fileName, byte[] binaryContent)
        {
            this.FileName = fileName;
            this.BinaryContent = binaryContent;
            this.Timestamp = DateTimeOffset.Now;
        }

        #endregion

        #region Properties

        public string FileName { get; }

        /// <summary>
        /// Depends only on BinaryContent. A file built from text, or from a null byte array,
        /// reports false.
        /// </summary>
        public bool IsBinary => this.BinaryContent != null;

        /// <summary>
        ///     Gets the timestamp at which this file was created.
        /// </summary>
        public DateTimeOffset Timestamp { get; }

        public string TextContent { get; }

        /// <summary>
        /// Returns the stored array itself, so caller changes show here.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] BinaryContent { get; }

        #endregion
    }
}
