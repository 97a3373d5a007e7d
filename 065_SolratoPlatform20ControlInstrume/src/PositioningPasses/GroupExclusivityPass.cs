/*
 * Orders well groups so a row group stays with its own content. Only groups that already hold
 * unlocked rows of the same group, or that have nothing booked except locked wells, remain after
 * tag filtering.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class GroupExclusivityPass : IPositioningPass
    {
        public SeriesHandled SeriesHandling => SeriesHandled.Ignore;

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(
            WellGroupings groupings,
            PositioningRow row,
            TrayTimestamps timestamps)
        {
            PositioningRowGroup group = row.Group;
            var filter = new TagFilter(group.PlateAfinity.Concat(group.WellAfinity), group.RequiredCapabilities);
            // Example: group A holds this row group's rows, B has only locked bookings, and C
            // holds another group's rows. The result is A then B, and C is dropped.
            IEnumerable<PositioningWellGroup> wellGroups = filter.FilterAndPrioritize(groupings, group, g => g
                .Where(a => a.HasUnlockedContentFromGroup(group) || a.NoWellsAreBookedExceptLocked)
                .OrderByDescending(b => b.HasUnlockedContentFromGroup(group))
                .ThenByDescending(c => c.NoWellsAreBookedExceptLocked));
            return wellGroups;
        }
    }
}
