/*
 * Formats tick values singly or in lists, with a flag for logarithmic axes, and reports tick
 * preferences and the longest label within a range.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.JalviRo.Api {
    public interface IMajorTickLabelProvider {
        bool UseIntegerTicksOnly { get; }
        bool ShowMinorTicks { get; }
        string Format(double value, bool logarithmicAxis);
        List<string> Format(List<double> values, bool logarithmicAxis);
        string LongestTextInRange(double min, double max);
    }
}
