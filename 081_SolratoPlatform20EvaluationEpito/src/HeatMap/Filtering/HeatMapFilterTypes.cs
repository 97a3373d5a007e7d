using System;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// Extension class for returning display names of filtering types.
    /// </summary>
    public static class HeatMapFilterTypes
    {
        /// <summary>
        /// Returns a display string for a given heat map filtering type.
        /// </summary>
        public static string DisplayName(this HeatMapFilterType t)
        {
            // A new filter type must be added here as well, or showing its name throws.
            switch (t)
            {
                case HeatMapFilterType.None:
                    return "None";
                case HeatMapFilterType.RemoveEmptyRowsAndColumns:
                    return "Remove empty";
                default:
                    throw new ArgumentException(Formatter.Invariant($"{t} does not yet have a display name."));
            }
        }
    }
}
