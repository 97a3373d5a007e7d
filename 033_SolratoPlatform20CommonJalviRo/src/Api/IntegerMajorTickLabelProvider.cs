/*
 * Tick label provider that asks for integer-only major ticks and no minor ticks. It formats each
 * label with three significant digits in the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public class IntegerMajorTickLabelProvider : IMajorTickLabelProvider
    {
        public bool UseIntegerTicksOnly
        {
            get
            {
                return true;
            }
        }

        public bool ShowMinorTicks
        {
            get
            {
                return false;
            }
        }

        public string Format(double value, bool logarithmicAxis)
        {
            return value.ToString("G3", System.Globalization.CultureInfo.CurrentCulture);
        }

        public List<string> Format(List<double> values, bool logarithmicAxis)
        {
            return values.Select(Format).ToList();
        }

        /// <summary>
        /// Rounds the endpoints outward to whole numbers before formatting, so the widest label
        /// matches values that integer ticks can reach. Example: min 0.4 and max 99.2 become 0 and
        /// 100, and "100" is returned.
        /// </summary>
        public string LongestTextInRange(double min, double max)
        {
            string minLabel = Format((int)Math.Floor(min));
            string maxLabel = Format((int)Math.Ceiling(max));
            if (minLabel.Length <= maxLabel.Length)
            {
                return maxLabel;
            }
            return minLabel;
        }

        private string Format(double value)
        {
            return value.ToString("G3", System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
