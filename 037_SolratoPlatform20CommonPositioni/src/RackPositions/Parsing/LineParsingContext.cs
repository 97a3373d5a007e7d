namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;

    /// <summary>
    /// Represents a parsing context for a single line to parse.
    /// </summary>
    internal sealed class LineParsingContext : IExceptionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineParsingContext"/> class.
        /// </summary>
        /// <param name="lineNumber">The line number of this line</param>
        /// <param name="line">The parsable line value</param>
        /// <param name="lineSource">The line source for this line</param>
        public LineParsingContext(int lineNumber, string line, string lineSource) : this(lineNumber, line, line, lineSource)
        {
            
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LineParsingContext"/> class.
        /// </summary>
        /// <param name="lineNumber">The line number of this line</param>
        /// <param name="fullLine">The full line from the source file</param>
        /// <param name="parseString">The parsable line value (which may or may not match the full line)</param>
        /// <param name="lineSource">The line source for this line</param>
        public LineParsingContext(int lineNumber, string fullLine, string parseString, string lineSource)
        {
            LineNumber = lineNumber;
            // A null fullLine is reported under the name parseString.
            FullLine = fullLine ?? throw new ArgumentNullException(nameof(parseString));
            ParseString = parseString ?? throw new ArgumentNullException(nameof(parseString));
            LineSource = lineSource ?? throw new ArgumentNullException(nameof(lineSource));
        }


        /// <summary>
        /// Gets the line number of this line.
        /// </summary>
        private int LineNumber { get; }

        /// <summary>
        /// The full textual content of this line. Useful when parsing section-markers or otherwise in cases where
        /// the parsable <see cref="ParseString"/> is not equal to the whole line.
        /// </summary>
        private string FullLine { get; }

        /// <summary>
        /// Gets the line that is to be parsed.
        /// </summary>
        public string ParseString { get; }
        
        /// <summary>
        /// Gets the line source of the line.
        /// </summary>
        private string LineSource { get; }

        
        /// <inheritdoc cref="IExceptionFactory.CreateException(string)" />
        public Exception CreateException(string message)
        {
            // The error quotes FullLine rather than ParseString, so a sub-line error still shows
            // the whole source line.
            return new System.IO.FileFormatException(FormattableString.Invariant($"{LineSource} - line {LineNumber}: {message}{Environment.NewLine}  >> {FullLine}"));
        }
        
        
        /// <summary>
        /// Creates a sub-line based on the current line.
        /// </summary>
        /// <param name="newStart">The index at which the new sub-line must start</param>
        /// <returns>Sub-line starting at the specified <paramref name="newStart"/> index</returns>
        public LineParsingContext CreateSublineContext(int newStart)
        {
            // Throws ArgumentOutOfRangeException when newStart is past the end of ParseString; a
            // newStart equal to the length gives an empty sub-line.
            return CreateSublineContext(ParseString.Substring(newStart));
        }

        /// <summary>
        /// Creates a sub-line based on the current line.
        /// </summary>
        /// <param name="parseString">The parseable string to store as the new line-parsing context</param>
        /// <returns>Sub-line with the specified string</returns>
        public LineParsingContext CreateSublineContext(string parseString)
        {
            // Sub-lines keep the line number, full line and source, so their errors point at the
            // original line.
            return new LineParsingContext(LineNumber, FullLine, parseString, LineSource);
        }

        public StringParser CreateParser()
        {
            return new StringParser(this);
        }


        /// <summary>
        /// Lets a context be passed wherever a string is expected; a null context throws here.
        /// </summary>
        public static implicit operator string(LineParsingContext context)
        {
            return context.ParseString;
        }
        
        public static implicit operator LineParsingContext(string str)
        {
            // Line number -1 marks text that did not come from a source file.
            return new LineParsingContext(-1, str, "<No Source>");
        }
    }
}
