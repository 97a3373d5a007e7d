using System;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// Extension class for returning display names of sorting types.
    /// </summary>
    public static class HeatMapSortingTypes
    {
        /// <summary>
        /// Returns a display string for a given heat map sorting type.
        /// </summary>
        public static string DisplayName(this HeatMapSortingType t)
        {
            // A new sorting type must be added here as well, or showing its name throws.
            switch (t)
            {
                case HeatMapSortingType.None:
                    return "By Cycle";
                case HeatMapSortingType.GroupByBin:
                    return "By Bin";
                default:
                    throw new ArgumentException(Formatter.Invariant($"{t} does not yet have a display name."));
            }
        }
    }
}
