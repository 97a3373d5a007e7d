/*
 * Reformats the text of a method MDL file: indentation, column alignment and command case, plus
 * optional rewriting of APROG time values. The constructor reads every line into a list, and one
 * shared cursor walks that list. Adjust handles the top level and passes MAIN and DEFINE blocks to
 * block adjusters, which keep advancing the same cursor. Before writing, each block adjuster runs
 * a look-ahead scan that measures column widths over the lines up to the block's END or next
 * DEFINE, then puts the cursor back so the same lines are read again for output. A block that
 * stops at a DEFINE steps the cursor back one line so Adjust sees that DEFINE itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class AdjustMdlMethod
    {
        /// <summary>
        /// Splits a line into tokens at whitespace, except that a double-quoted stretch and the
        /// non-space characters touching it stay one token, so SET x="a b" 3 gives the three tokens
        /// SET, x="a b" and 3.
        /// </summary>
        private Regex _tokenSplitter = new Regex(@"\S*?""[^""]*?""\S*|\S+", RegexOptions.Compiled);
        /// <summary>
        /// Decides whether a token is an APROG time: either a lone "*", or an optional "*" and
        /// optional minus, then digits, then at most two ":digits" parts, as in 90, *-5 or 1:02:03.
        /// </summary>
        private Regex _aprogTimeMatcher = new Regex(@"\A(\*?-?\d+(:\d+){0,2}|\*)\z", RegexOptions.Compiled);
        /// <summary>
        /// Captures up to three numeric parts of a time, where each part after a colon must be one
        /// or two digits from 0 to 59; a lone "*" does not match, so such a token passes through
        /// FormatAProgTime unchanged.
        /// </summary>
        private Regex _aprogTimeParser = new Regex(@"\A\*?(-?\d+)(?::([0-5]?[0-9]))?(?::([0-5]?[0-9]))?\z", RegexOptions.Compiled);
        /// <summary>
        /// Every line of the method as read, without line terminators.
        /// </summary>
        private List<string> _lines = new List<string>();
        /// <summary>
        /// Index of the line last returned by TryGetNextLine; -1 means nothing has been read yet.
        /// </summary>
        private int _currentLineNumber = -1;

        public AdjustMdlMethod(TextReader method)
        {
            Load(method);
            _currentLineNumber = -1;
        }
        /// <summary>
        /// Replaces any previously loaded lines and rewinds the cursor, reading until the reader
        /// returns null.
        /// </summary>
        private void Load(TextReader reader)
        {
            _lines.Clear();
            _currentLineNumber = -1;

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                _lines.Add(line);
            }
        }

        /// <summary>
        /// Advances the cursor and returns that line; at the end it returns false and leaves the
        /// cursor where it is, so further calls keep returning false.
        /// </summary>
        private bool TryGetNextLine(out string line)
        {
            if (_currentLineNumber + 1 >= _lines.Count)
            {
                line = null;
                return false;
            }

            _currentLineNumber++;
            line = _lines[_currentLineNumber];
            return true;
        }

        // Method MDL files consists of column-oriented "blocks" of commands.  Find out how wide each column needs
        // to be by examining the block that follows the current line.
        public AdjustmentColumnWidths GetBlockColumnWidths()
        {
            AdjustmentColumnWidths result = new AdjustmentColumnWidths();
            string line;
            // The scan reads ahead with the shared cursor, so its position is saved here and
            // restored in the finally block; the caller then reads the same block lines again.
            int savedCurrentLineNumber = _currentLineNumber;

            try
            {
                while (TryGetNextLine(out line))
                {
                    int argumentIndex = 0;
                    // The first match skips leading whitespace, so lines need no trimming here.
                    Match tokenMatch = _tokenSplitter.Match(line);

                    // A first token starting with "!" marks a comment line; comment lines and
                    // blank ones add no widths.
                    if (!tokenMatch.Success || tokenMatch.Value.StartsWith("!", StringComparison.Ordinal) || tokenMatch.Value.Length == 0)
                    {
                        //ignore comment or empty lines 
                    }
                    else if (tokenMatch.Value.Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        // END closes the block, so measuring stops before the lines of any
                        // following block.
                        return result;
                    }
                    else if (tokenMatch.Value.EndsWith("DEFINE", StringComparison.OrdinalIgnoreCase))
                    {
                        //note - we're ignoring that DEFINE must be followed by APROG, TRAYS, POSITIONS, SPROG
                        // if it were illegal to do so, we wouldn't get here
                        return result;
                    }
                    else
                    {
                        //first value is the command
                        result.SetColumnWidth(argumentIndex++, tokenMatch.Value.Length);
                        tokenMatch = tokenMatch.NextMatch();

                        // Each further token fills the next column, and every column keeps its
                        // maximum over all lines, so the lines ASP 10 and DISPENSE 5 give widths 8
                        // and 2.
                        for (; tokenMatch.Success; tokenMatch = tokenMatch.NextMatch())
                        {
                            result.SetColumnWidth(argumentIndex++, tokenMatch.Value.Length);
                        }
                    }
                }

                // Running out of lines without an END returns whatever widths were gathered.
                return result;
            }
            finally
            {
                _currentLineNumber = savedCurrentLineNumber;
            }
        }

        /// <summary>
        /// Works like GetBlockColumnWidths, except that column 0 is reserved for the optional time
        /// that can begin an APROG line.
        /// </summary>
        public AdjustmentColumnWidths GetAProgBlockColumnWidths(MethodAdjustArguments arguments)
        {
            AdjustmentColumnWidths result = new AdjustmentColumnWidths();
            string line;
            int savedCurrentLineNumber = _currentLineNumber;

            try
            {
                while (TryGetNextLine(out line))
                {
                    int argumentIndex = 0;
                    Match tokenMatch = _tokenSplitter.Match(line);

                    if (!tokenMatch.Success || tokenMatch.Value.StartsWith("!", StringComparison.Ordinal) || tokenMatch.Value.Length == 0)
                    {
                        //ignore comment or empty lines 
                    }
                    else if (tokenMatch.Value.Equals("END", StringComparison.OrdinalIgnoreCase))
                    {
                        return result;
                    }
                    else if (tokenMatch.Value.EndsWith("DEFINE", StringComparison.OrdinalIgnoreCase))
                    {
                        return result;
                    }
                    else
                    {
                        string value = tokenMatch.Value;

                        // A leading time is measured in its formatted form, since that is what
                        // AdjustAProgBlock writes; with HHMMSS, *90 is measured as *1:30, width 5.
                        if (_aprogTimeMatcher.IsMatch(value))
                        {
                            value = FormatAProgTime(value, arguments);
                        }
                        else
                        {
                            //no time value, so the time column is left empty
                            argumentIndex++;
                        }

                        // A time lands in column 0 and a command in column 1, so commands share
                        // one column whether or not their line starts with a time.
                        result.SetColumnWidth(argumentIndex++, value.Length);

                        tokenMatch = tokenMatch.NextMatch();

                        for (; tokenMatch.Success; tokenMatch = tokenMatch.NextMatch())
                        {
                            result.SetColumnWidth(argumentIndex++, tokenMatch.Value.Length);
                        }
                    }
                }

                return result;
            }
            finally
            {
                _currentLineNumber = savedCurrentLineNumber;
            }
        }

        /// <summary>
        /// Writes every token after m, each preceded by one space, then a newline; m itself is not
        /// written, so the caller writes it first in normalized form.
        /// </summary>
        private static void AppendRestOfMatches(StringBuilder builder, Match m)
        {
            m = m.NextMatch();
            for (; m.Success; m = m.NextMatch())
            {
                builder.Append(" ");
                builder.Append(m.Value);
            }
            builder.Append(Environment.NewLine);
        }

        /// <summary>
        /// APROG time values are optionally "*"
        /// od seconds. Possibly with hh:mm:ss or mm:ss format.
        /// condense or expand as required.
        /// </summary>
        private string FormatAProgTime(string value, MethodAdjustArguments arguments)
        {
            // With no adjustment requested, the token is returned as written, so the scan and the
            // output both use the original text.
            if (arguments.TimeAdjustment == AProgTimeAdjustment.None)
            {
                return value;
            }

            // Tokens such as a lone "*" pass the time matcher but not this parser, and they come
            // back unchanged.
            Match timeMatch = _aprogTimeParser.Match(value);
            if (!timeMatch.Success)
            {
                return value;
            }

            int totalSeconds = 0;
            int capturedSegment;
            int segmentCounter = 0;
            // Segments are folded in base 60 from the left, so 1:02:03 gives (1*60+2)*60+3 = 3723
            // and 5:00 gives 300.
            foreach (Group capture in timeMatch.Groups)
            {
                if (segmentCounter++ != 0) //first group matches all regex, so skip it
                {
                    //skip groups if they are missing from the match
                    if (!capture.Success)
                    {
                        // The optional groups fill in order, so the first missing one means no
                        // later segment exists.
                        break;
                    }

                    // The minus is stripped here and applied once to the total below.
                    if (!int.TryParse(capture.Value.TrimStart('-'), out capturedSegment))
                    {
                        //segment doesn't fit in an int, leave the value as it is
                        return value;
                    }

                    // A leading minus only sits on the first segment but applies to the whole
                    // value, so "-1:30" gives -(60+30) = -90.
                    totalSeconds = totalSeconds * 60 + capturedSegment;
                }
            }

            // Only group 1 can carry the sign.
            if (timeMatch.Groups[1].Value.StartsWith("-", StringComparison.Ordinal))
            {
                totalSeconds = -totalSeconds;
            }

            StringBuilder builder = new StringBuilder();
            // A "*" prefix on the input is carried over to the output.
            if (value.StartsWith("*", StringComparison.Ordinal))
            {
                builder.Append("*");
            }

            switch (arguments.TimeAdjustment)
            {
                // Seconds mode writes the total, so *1:30 becomes *90.
                case AProgTimeAdjustment.Seconds:
                    builder.Append(totalSeconds);
                    break;
                case AProgTimeAdjustment.HHMMSS:
                    // TotalHours is used instead of the hours component, so whole days fold into
                    // the hour count: 90000 seconds gives 25:00:00.
                    TimeSpan converter = new TimeSpan(0, 0, totalSeconds);
                    var hours = (int)converter.TotalHours;
                    var totalMinutes = (int)converter.TotalMinutes;

                    // Gives three forms: 3723 becomes 1:02:03, 90 becomes 1:30, and any total
                    // under a minute, every negative one included, stays in plain seconds, such as
                    // 45 or -90.
                    if (hours > 0)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, converter.Minutes, converter.Seconds);
                    }
                    else if (totalMinutes > 0)
                    {
                        builder.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1:00}", totalMinutes, converter.Seconds);
                    }
                    else
                    {
                        //not common, but it is possible to specify negative values for time
                        builder.Append(totalSeconds);
                    }
                    break;
                // Any other adjustment value leaves the token as written.
                default:
                    return value;
            }

            return builder.ToString();

        }

        /// <summary>
        /// Rewrites one APROG body, from the line after its DEFINE header up to and including END.
        /// Each line becomes indentation, a right-aligned time column, a space, the uppercase
        /// command padded to its column, and then the arguments.
        /// </summary>
        private string AdjustAProgBlock(MethodAdjustArguments arguments)
        {
            StringBuilder builder = new StringBuilder();
            string line;
            // Must run before the loop: the scan reads the same lines ahead and then restores the
            // cursor.
            AdjustmentColumnWidths columnWidths = GetAProgBlockColumnWidths(arguments);
            string indentation = new string(' ', arguments.IndentSize);

            while (TryGetNextLine(out line))
            {
                line = line.Trim(Common.WhiteSpaceArray); //also gets rid of \r if any.
                if (line.StartsWith("!", StringComparison.Ordinal) || line.Length == 0)
                {
                    //comment or whitespace
                    builder.Append(indentation);
                    // Comments and blank lines are shifted past the time column and its separating
                    // space, so they start where commands start.
                    builder.Append(' ', columnWidths.GetColumnWidth(0) + 1);
                    builder.AppendLine(line);
                    continue;
                }

                Match m = _tokenSplitter.Match(line);

                if (!m.Success)
                {
                    //can't parse some kind of horrible error, BUT since we're not in a try/catch, lets just make the best of it by doing best-effort adjustment
                    builder.Append(indentation);
                    builder.AppendLine(line);
                    continue;
                }

                // END is written in uppercase with no indentation and no newline; the AppendLine
                // in Adjust supplies the line break.
                if (m.Value.Equals("END", StringComparison.OrdinalIgnoreCase))
                {
                    //block is terminated
                    builder.Append(line.ToUpperInvariant());
                    return builder.ToString();
                }
                else if (m.Value.Equals("DEFINE", StringComparison.OrdinalIgnoreCase))
                {
                    //illegal but can happen (missing end for example), let the outer code deal with this
                    _currentLineNumber--;
                    // The decrement just above makes Adjust read this DEFINE line again as the
                    // start of the next block.
                    return builder.ToString();
                }

                builder.Append(indentation);
                int columnIndex = 0;
                int width;
                // A leading time is formatted the same way as in the scan and right-aligned in
                // column 0; for example, width 5 and the value 90 give three spaces, then 90.
                if (_aprogTimeMatcher.IsMatch(m.Value))
                {
                    width = columnWidths.GetColumnWidth(columnIndex++);
                    string timeValue = FormatAProgTime(m.Value, arguments);
                    builder.Append(' ', width - timeValue.Length);
                    builder.Append(timeValue);
                    m = m.NextMatch();

                    //extraneous arguments are unlikely, but possible, eg for missign end line (missign_etc.mdl)
                    if (!m.Success)
                    {
                        // A line holding only a time ends here, with no command column.
                        builder.Append(Environment.NewLine);
                        continue;
                    }
                }
                else
                {
                    //no time value, pad the time column
                    builder.Append(' ', columnWidths.GetColumnWidth(columnIndex++));
                }

                // This space separates the time column from the command, matching the extra space
                // given to comment lines.
                builder.Append(" ");
                builder.Append(m.Value.ToUpperInvariant());

                // The command is padded to its column width even when argument alignment is off.
                width = columnWidths.GetColumnWidth(columnIndex++);
                if (width > m.Value.Length)
                {
                    builder.Append(' ', width - m.Value.Length);
                }
                m = m.NextMatch();

                for (; m.Success; m = m.NextMatch())
                {
                    builder.Append(" ");
                    builder.Append(m.Value);
                    // Arguments are padded only when UseArgumentAlignment is true, and then the
                    // last argument also gets trailing spaces.
                    if (arguments.UseArgumentAlignment == true)
                    {
                        width = columnWidths.GetColumnWidth(columnIndex++);
                        if (width > m.Value.Length)
                        {
                            builder.Append(' ', width - m.Value.Length);
                        }
                    }
                }
                builder.Append(Environment.NewLine);
            }

            // Running out of lines without an END returns the rewritten lines with no END line.
            return builder.ToString();
        }
        /// <summary>
        /// Shared rewriter for MAIN, SPROG, POSITIONS and TRAYS bodies up to END. Each line becomes
        /// indentation, then the command padded to the widest command, then arguments separated by
        /// single spaces. The flags choose uppercase commands and whether arguments are also padded
        /// to their column widths.
        /// </summary>
        private string AdjustGenericBlock(MethodAdjustArguments arguments, bool forceUppercaseCommands, bool forceUseColumnAlignment)
        {
            StringBuilder builder = new StringBuilder();
            string line;
            // Measured before the loop; the scan restores the cursor afterwards.
            AdjustmentColumnWidths columnWidths = GetBlockColumnWidths();
            string indentation = new string(' ', arguments.IndentSize);

            while (TryGetNextLine(out line))
            {
                line = line.Trim(Common.WhiteSpaceArray); //also gets rid of \r if any.
                if (line.StartsWith("!", StringComparison.Ordinal) || line.Length == 0)
                {
                    //comment or whitespace
                    builder.Append(indentation);
                    // Comments are only indented here, since these blocks have no time column.
                    builder.AppendLine(line);
                    continue;
                }

                Match m = _tokenSplitter.Match(line);

                if (!m.Success)
                {
                    //can't parse some kind of horrible error, BUT since we're not in a try/catch, lets just make the best of it by doing best-effort adjustment
                    builder.Append(indentation);
                    builder.AppendLine(line);
                    continue;
                }

                if (m.Value.Equals("END", StringComparison.OrdinalIgnoreCase))
                {
                    //block is terminated
                    builder.Append(line.ToUpperInvariant());
                    return builder.ToString();
                }
                else if (m.Value.Equals("DEFINE", StringComparison.OrdinalIgnoreCase))
                {
                    //illegal but can happen (missing end for example), let the outer code deal with this
                    _currentLineNumber--;
                    // After the decrement above, Adjust reads this DEFINE line again as the next
                    // block header.
                    return builder.ToString();
                }

                builder.Append(indentation);
                if (forceUppercaseCommands)
                {
                    builder.Append(m.Value.ToUpperInvariant());
                }
                else
                {
                    builder.Append(m.Value);
                }

                int argumentIndex = 0;
                int width = columnWidths.GetColumnWidth(argumentIndex++);
                // Padding is added only when the command is shorter than its column; for example,
                // width 8 and ASP add five spaces.
                if (width > m.Value.Length)
                {
                    builder.Append(' ', width - m.Value.Length);
                }
                m = m.NextMatch();

                for (; m.Success; m = m.NextMatch())
                {
                    builder.Append(" ");
                    builder.Append(m.Value);
                    if (forceUseColumnAlignment)
                    {
                        width = columnWidths.GetColumnWidth(argumentIndex++);
                        if (width > m.Value.Length)
                        {
                            builder.Append(' ', width - m.Value.Length);
                        }
                    }
                }
                builder.Append(Environment.NewLine);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Called with m on the DEFINE token. It writes a normalized header, then the body for the
        /// known kinds. DEFINE and the known kind names come out uppercase, and the rest of the
        /// header keeps its tokens single-spaced.
        /// </summary>
        private string AdjustDefineBlock(Match m, MethodAdjustArguments arguments)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("DEFINE");
            builder.Append(" ");

            m = m.NextMatch();
            //now that we exactly know what kind of block we have, align it correctly
            if (!m.Success)
            {
                //this is all too common, since method runner is OK with trailing spaces
                builder.Append(Environment.NewLine);
                // A bare DEFINE produces only "DEFINE " and a newline, and the lines after it go
                // back to the loop in Adjust.
                return builder.ToString();
            }
            else if (m.Value.Equals("APROG", StringComparison.OrdinalIgnoreCase))
            {
                builder.Append("APROG");
                AppendRestOfMatches(builder, m);
                // The block adjusters continue from the cursor, which still sits on the DEFINE
                // line.
                builder.Append(AdjustAProgBlock(arguments));
            }
            else if (m.Value.Equals("SPROG", StringComparison.OrdinalIgnoreCase))
            {
                builder.Append("SPROG");
                AppendRestOfMatches(builder, m);
                builder.Append(AdjustGenericBlock(arguments, true, arguments.UseArgumentAlignment));                
            }
            else if (m.Value.Equals("POSITIONS", StringComparison.OrdinalIgnoreCase))
            {
                builder.Append("POSITIONS");
                AppendRestOfMatches(builder, m);
                // POSITIONS and TRAYS always align argument columns and keep command case as
                // written.
                builder.Append(AdjustGenericBlock(arguments, false, true));
            }
            else if (m.Value.Equals("TRAYS", StringComparison.OrdinalIgnoreCase))
            {
                builder.Append("TRAYS");
                AppendRestOfMatches(builder, m);
                builder.Append(AdjustGenericBlock(arguments, false, true));
            }
            else
            {
                builder.Append(m.Value);
                // An unknown kind gets only its header rewritten; Adjust then handles its body
                // lines one by one as top-level lines.
                AppendRestOfMatches(builder, m);
            }

            return builder.ToString();
        }

        private string AdjustMain(MethodAdjustArguments arguments)
        {
            return AdjustGenericBlock(arguments, true, arguments.UseArgumentAlignment);
        }

        /// <summary>
        /// Rewrites the whole loaded method; the cursor is rewound first, so this can be called
        /// again on the same instance.
        /// </summary>
        public string Adjust(MethodAdjustArguments arguments)
        {
            StringBuilder builder = new StringBuilder();
            _currentLineNumber = -1;

            string line;
            while (TryGetNextLine(out line))
            {
                line = line.Trim(Common.WhiteSpaceArray); //also gets rid of \r if any.
                if (line.Length == 0 || line.StartsWith("!", StringComparison.Ordinal))
                {
                    //comment or whitespace, as is
                    builder.AppendLine(line);
                    // Top-level comments and blank lines are trimmed and written without
                    // indentation.
                    continue;
                }

                Match m = _tokenSplitter.Match(line);

                if (!m.Success)
                {
                    //can't parse some kind of horrible error, BUT since we're not in a try/catch, lets just make the best of it by doing best-effort adjustment
                    builder.AppendLine(line);
                    continue;
                }

                if (m.Value.Equals("MAIN", StringComparison.OrdinalIgnoreCase))
                {
                    // The MAIN line is uppercased as a whole; the AppendLine after AdjustMain ends
                    // the block's END line.
                    builder.AppendLine(line.ToUpperInvariant());
                    builder.AppendLine(AdjustMain(arguments));
                }
                else if (m.Value.Equals("DEFINE", StringComparison.OrdinalIgnoreCase))
                {
                    builder.AppendLine(AdjustDefineBlock(m, arguments));
                }
                else
                {
                    //illegal. yes, real-life methods have this
                    builder.AppendLine(line);
                }
            }

            return builder.ToString();
        }
    }
}
