/*
 * Orders well groups by tag filtering alone, using all plate and well affinities plus the required
 * capabilities, with no further narrowing.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class PlateAffinityPass : IPositioningPass
    {
        public SeriesHandled SeriesHandling => SeriesHandled.Ignore;

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(
            WellGroupings groupings,
            PositioningRow row,
            TrayTimestamps timestamps)
        {
            PositioningRowGroup group = row.Group;
            var filter = new TagFilter(group.PlateAfinity.Concat(group.WellAfinity), group.RequiredCapabilities);
            // The identity step leaves the filter's own order and selection unchanged.
            IEnumerable<PositioningWellGroup> wellGroups = filter.FilterAndPrioritize(groupings, group, g => g);
            return wellGroups;
        }
    }
}
