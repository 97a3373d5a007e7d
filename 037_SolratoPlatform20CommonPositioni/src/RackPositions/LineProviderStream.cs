/*
 * Wraps a StreamReader so each line read bumps a line counter, letting a parser end its error
 * messages with the current line and file; a blank or missing file name is shown as <unknown>.
 */
using System.IO;
using System.Globalization;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    internal class LineProviderStream
    {
        StreamReader _reader;

        public int LineNumber { get; private set; }

        public string FileName { get; private set; }

        public string LocationMessageSuffix
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "line: {0} in \"{1}\"", this.LineNumber, this.FileName);
            }
        }

        public LineProviderStream(StreamReader reader, string fileNameForErrorMessages = null)
        {
            if (string.IsNullOrWhiteSpace(fileNameForErrorMessages))
            {
                fileNameForErrorMessages = "<unknown>";
            }

            _reader = reader;
            LineNumber = 0;
            FileName = fileNameForErrorMessages;
        }

        public string ReadLine()
        {
            // Counted before reading, so after the first call LineNumber is 1, and it still rises
            // on the call that returns null at end of stream.
            ++LineNumber;
            return _reader.ReadLine();
        }
    }
}
