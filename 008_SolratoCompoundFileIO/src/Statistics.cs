/*
 * Holds four counts for file 1 and a separate total for file 2.
 */
using System;

namespace Solrato.CompoundFile.IO
{
    public class Statistics
    {
        public int Match { get; set; }
        public int ExactMatch { get; set; }
        public int Unique { get; set; }
        public int Corrupt { get; set; }
        public double TotalNumElementsFile1 { get { return Match + ExactMatch + Unique + Corrupt; } }

        public int TotalNumElementsFile2 { get; set; }

        /// <summary>
        /// Both ratios divide by file 1's summed total. ExactMatch 3 and Match 1 out of 8 give
        /// 0.375 and 0.5, and all-zero counts give NaN.
        /// </summary>
        public double StructureAndContentEquality { get { return Convert.ToDouble(ExactMatch) / TotalNumElementsFile1; } }
        public double ContentEquality { get { return Convert.ToDouble(ExactMatch + Match) / TotalNumElementsFile1; } }

    }
}
