/*
 * Formats tick labels with three significant digits in the current culture and permits fractional
 * major ticks and minor ticks. The logarithmic flag is ignored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class DefaultMajorTickLabelProvider : IMajorTickLabelProvider
    {
        public bool UseIntegerTicksOnly
        {
            get
            {
                return false;
            }
        }

        public bool ShowMinorTicks
        {
            get
            {
                return true;
            }
        }

        public string Format(double value, bool logarithmicAxis)
        {
            return value.ToString("G3", CultureInfo.CurrentCulture);
        }

        public List<string> Format(List<double> values, bool logarithmicAxis)
        {
            return values.Select(Format).ToList();
        }

        /// <summary>
        /// Returns whichever endpoint label has more characters, preferring max on a tie. Example:
        /// min −1234 formats as "-1.23E+03" and wins over max 5, which formats as "5".
        /// </summary>
        public string LongestTextInRange(double min, double max)
        {
            string minLabel = Format(min);
            string maxLabel = Format(max);
            if (minLabel.Length <= maxLabel.Length)
            {
                return maxLabel;
            }
            return minLabel;
        }

        private string Format(double value)
        {
            return value.ToString("G3", CultureInfo.CurrentCulture);
        }
    }
}
