namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents the context from which to parse the line types.
    /// </summary>
    internal sealed class SourceParsingContext : IExceptionFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceParsingContext"/> class.
        /// </summary>
        /// <param name="lineSource">The line source for this context</param>
        /// <param name="lines">The collection of lines from which to enable parsing</param>
        public SourceParsingContext(string lineSource, IEnumerable<string> lines)
        {
            // Lines are trimmed once here, so every context built later works on text with no
            // leading or trailing whitespace.
            LineSource = lineSource ?? throw new ArgumentNullException(nameof(lineSource));
            // A null element in lines throws a NullReferenceException from Trim, not an
            // ArgumentNullException.
            Lines = lines?.Select(line => line.Trim()).ToList() ?? throw new ArgumentNullException(nameof(lines));
        }

        /// <summary>
        /// Gets the source name of the line.
        /// </summary>
        public string LineSource { get; }

        /// <summary>
        /// Gets the lines of this parsing context.
        /// </summary>
        private List<string> Lines { get; }


        /// <inheritdoc cref="IExceptionFactory.CreateException(string)" />
        public Exception CreateException(string message)
        {
            return new System.IO.FileFormatException(FormattableString.Invariant($"{LineSource}: {message}"));
        }

        /// <summary>
        /// Creates a context for the specified line number on this context.
        /// </summary>
        /// <param name="lineIndex">The line number for which to create the context</param>
        /// <returns>The line parsing context for the specified line number</returns>
        public LineParsingContext CreateLineContext(int lineIndex)
        {
            // Indices are 0-based but messages show 1-based numbers, so index 0 is reported as
            // line 1.
            return new LineParsingContext(lineIndex + 1, Lines[lineIndex], LineSource);
        }

        /// <summary>
        /// Creates a set of child line contexts from the defined start and end lines.
        /// </summary>
        /// <param name="start">The start line (inclusive)</param>
        /// <param name="end">The end line (inclusive)</param>
        /// <returns>A collection of line contexts defined by the start and end lines</returns>
        public IEnumerable<LineParsingContext> GetRange(int start, int end)
        {
            // When end is before start the count clamps to 0 and the result is empty; for example
            // start 5, end 3 gives no lines.
            return Enumerable.Range(start, Math.Max(0, end - start + 1)).Select(CreateLineContext).ToList();
        }

        /// <summary>
        /// Gets the <see cref="LineParsingContext"/>s from this parsing context that are between the first line that matches the specified start finder and end at the line found by
        /// the end finder.
        /// </summary>
        /// <param name="startFinder">Predicate for finding the line to set as the first (inclusive) index</param>
        /// <param name="endFinder">Predicate for finding the line to set as the last <em>(exclusive)</em> index</param>
        /// <returns>A collection of <see cref="LineParsingContext"/>s for this source based on the predicate values</returns>
        public IEnumerable<LineParsingContext> GetRange(Predicate<string> startFinder, Predicate<string> endFinder)
        {
            int lineIndex = 0;
            // The post-increment leaves lineIndex one past the matching line, so the start marker
            // itself is excluded. If nothing matches, lineIndex reaches Count and the result is
            // empty.
            while (lineIndex < Lines.Count && !startFinder(Lines[lineIndex++]))
            {
                // Intentionally empty - Finding start line
            }

            List<LineParsingContext> lineContexts = new List<LineParsingContext>();
            // Stops before the end marker; with no end marker the range runs to the last line.
            while (lineIndex < Lines.Count && !endFinder(Lines[lineIndex]))
            {
                string line = Lines[lineIndex];
                // Blank lines and lines starting with ';' are skipped, but their indices still
                // advance, so reported line numbers stay true to the source.
                if (!string.IsNullOrWhiteSpace(line)  &&
                    !line.StartsWith(";", StringComparison.OrdinalIgnoreCase))
                {
                    lineContexts.Add(CreateLineContext(lineIndex));
                }
                ++lineIndex;
            }

            return lineContexts;
        }
    }
}
