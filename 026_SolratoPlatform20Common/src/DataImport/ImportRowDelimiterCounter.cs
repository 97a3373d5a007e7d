/*
 * Counts the delimiter characters of one row, and treats commas as data rather than delimiters on
 * any row that also holds a semicolon or tab.
 */
using System;

namespace Solrato.Platform20.Common.DataImport
{
    internal class ImportRowDelimiterCounter
    {
        internal int NumberOfSemicolons { get; private set; }

        internal int NumberOfTabs { get; private set; }

        internal int NumberOfCommas { get; private set; }

        internal void AddOneDelimiter(char delimiter)
        {
            switch (delimiter)
            {
                case CsvParser.TabDelimiter:
                    AddOneTabSeparator();
                    break;
                case CsvParser.CommasDelimiter:
                    AddOneCommaSeparator();
                    break;
                case CsvParser.SemicolonDelimiter:
                    AddOneSemicolonSeparator();
                    break;
                default:
                    // DetectDelimiter only passes characters from DelimiterCandidates, so this
                    // branch is reached only by other callers.
                    throw new ArgumentOutOfRangeException(nameof(delimiter));
            }
        }

        internal void AddOneSemicolonSeparator()
        {
            if (NumberOfCommas > 0)
                NumberOfCommas = 0;
            NumberOfSemicolons++;
        }

        internal void AddOneTabSeparator()
        {
            if (NumberOfCommas > 0)
                NumberOfCommas = 0;
            NumberOfTabs++;
        }

        internal void AddOneCommaSeparator()
        {
            // A semicolon or tab resets the comma count, and once one has been seen no further
            // commas are counted. Example: "1,5;2,5" ends with zero commas and one semicolon.
            if (NumberOfSemicolons + NumberOfTabs > 0)
            {
                NumberOfCommas = 0;
                return;
            }
            NumberOfCommas++;
        }
    }
}
