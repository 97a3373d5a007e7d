/*
 * Describes one syntax error by line, zero-based character index and message. It formats the error
 * for display and clones itself shallowly.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.Interfaces
{
    public class MdlSyntaxError : ICloneable
    {

        public int LineNumber { get; }


        /// <summary>
        /// Zero-based; -1 means no column is known, and ToString then leaves the column out.
        /// </summary>
        public int CharIndex { get; }

        public string Message { get; }

        public MdlSyntaxError(int lineNumber, int charIndex, string message)
        {
            LineNumber = lineNumber;
            CharIndex = charIndex;
            Message = message;
        }

        public override string ToString()
        {
            if (CharIndex == -1)
            {
                return string.Format(CultureInfo.InvariantCulture, "Line {0}: {1}", LineNumber, Message);
            }
            else
            {
                // The column is shown one-based: CharIndex 4 prints as "Column 5".
                return string.Format(CultureInfo.InvariantCulture, "Line {0}, Column {1}: {2}", LineNumber, (CharIndex + 1), Message);
            }


        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
