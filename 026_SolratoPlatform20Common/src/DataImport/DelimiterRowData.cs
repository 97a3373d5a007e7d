/*
 * Sums up how often one delimiter appears on each row, and orders the candidates so that the
 * delimiter found on the most rows wins. When two are on the same number of rows, the higher
 * average count per row breaks the tie. Min and Max are recorded but the comparison does not use
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.DataImport
{
    internal class DelimiterRowData
    {
        internal DelimiterRowData(IReadOnlyCollection<int> rowDelimiters, char delimiter)
        {
            // Min and Max throw on an empty collection; DetectDelimiter always passes at least one
            // row counter.
            MinNumberOfDelimitersOnARow = rowDelimiters.Min();
            MaxNumberOfDelimitersOnARow = rowDelimiters.Max();
            AverageNumberOfDelimitersOnARow = rowDelimiters.Average();
            Delimiter = delimiter;
            NumberOfRowsWithThisDelimiter = rowDelimiters.Count(r => r > 0); // each row with at least one of this delimiter.
        }

        public int MinNumberOfDelimitersOnARow { get; private set; }

        public int MaxNumberOfDelimitersOnARow { get; private set; }

        public double AverageNumberOfDelimitersOnARow { get; private set; }

        public char Delimiter { get; }

        public int NumberOfRowsWithThisDelimiter { get; }

        public static bool operator >=(DelimiterRowData c1, DelimiterRowData c2) => CompareObjects(c1, c2) >= 0;

        public static bool operator <=(DelimiterRowData c1, DelimiterRowData c2) => CompareObjects(c1, c2) <= 0;

        // -1 if c1 < c2, 0 if c1=c2 and 1 if c1>c2
        public static int CompareObjects(DelimiterRowData c1, DelimiterRowData c2)
        {
            // Example: commas on 4 rows averaging 1.5 and tabs on 4 rows averaging 1.0 give commas
            // as the greater. Averages within 0.001 of each other count as equal.
            if (c1.NumberOfRowsWithThisDelimiter > c2.NumberOfRowsWithThisDelimiter)
            {
                return 1;
            }
            else if (c1.NumberOfRowsWithThisDelimiter == c2.NumberOfRowsWithThisDelimiter)
            {
                if (c1.AverageNumberOfDelimitersOnARow > c2.AverageNumberOfDelimitersOnARow)
                {
                    return 1;
                }
                else if (Math.Abs(c1.AverageNumberOfDelimitersOnARow - c2.AverageNumberOfDelimitersOnARow) < 0.001)
                {
                    return 0;
                }

                return -1;
            }

            return -1;
        }
    }
}
