/*
 * Like the plate-affinity pass but stricter: only the first plate affinity counts, together with
 * all well affinities. The caller chooses how series are handled.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class PlateExclusivityPass : IPositioningPass
    {
        public PlateExclusivityPass(SeriesHandled seriesHandling)
        {
            this.SeriesHandling = seriesHandling;
        }

        public SeriesHandled SeriesHandling { get; }

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(
            WellGroupings groupings,
            PositioningRow row,
            TrayTimestamps timestamps)
        {
            PositioningRowGroup group = row.Group;
            // Take(1) keeps at most one plate affinity. With none configured, only the well
            // affinities and capabilities apply.
            var filter = new TagFilter(group.PlateAfinity.Take(1).Concat(group.WellAfinity), group.RequiredCapabilities);
            IEnumerable<PositioningWellGroup> wellGroups = filter.FilterAndPrioritize(groupings, group, g => g);
            return wellGroups;
        }
    }
}
