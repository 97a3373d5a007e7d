/*
 * Orders the candidate well groups for a row after filtering them by the row group's affinity tags
 * and required capabilities, and passes two ordering functions to FilterAndPrioritize. Rows
 * outside a series get NoSeriesNormalPrioFilter and NoSeriesSpecialPrioFilter. Series rows get
 * SeriesPrioFilter for both, which also drops groups unable to take the series.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    internal sealed class SeriesExclusivityThenGroupExclusivityPass : IPositioningPass
    {
        public SeriesHandled SeriesHandling => SeriesHandled.Handle;

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(WellGroupings groupings, PositioningRow row, TrayTimestamps timestamps)
        {
            var rowGroup = row.Group;

            TagFilter filter = new TagFilter(rowGroup.PlateAfinity.Concat(rowGroup.WellAfinity) , rowGroup.RequiredCapabilities);
            var nonPristine = filter.FilterAndPrioritize(groupings);
            if (row.SeriesId == PositioningRow.NoSeries)
            {
                return filter.FilterAndPrioritize(groupings, rowGroup, g => NoSeriesNormalPrioFilter(g, row),
                    groups => NoSeriesSpecialPrioFilter(groups, row));
            }

            return filter.FilterAndPrioritize(groupings, rowGroup, g => SeriesPrioFilter(g, row), g => SeriesPrioFilter(g, row));
        }

        /// <summary>
        /// Pooling row groups first look for groups already holding their unlocked content, while
        /// non-pooling ones first look for groups without series. Both then prefer groups with no
        /// bookings except locked ones, and finally the fewest groups in the group, ascending.
        /// </summary>
        private static IEnumerable<PositioningWellGroup> NoSeriesNormalPrioFilter(IEnumerable<PositioningWellGroup> groups, PositioningRow row)
        {
            if (row.Group.AllowPooling)
            {
                return groups.OrderByDescending(g => g.HasUnlockedContentFromGroup(row.Group))
                    .ThenByDescending(g => g.NoSeriesInGroup)
                    .ThenByDescending(g => g.NoWellsAreBookedExceptLocked)
                    .ThenBy(g => g.NumberOfGroupsInGroup);
            }

            return groups.OrderByDescending(g => g.NoSeriesInGroup)
                .ThenByDescending(g => g.HasUnlockedContentFromGroup(row.Group))
                .ThenByDescending(g => g.NoWellsAreBookedExceptLocked)
                .ThenBy(g => g.NumberOfGroupsInGroup);
        }

        /// <summary>
        /// A shorter order: groups with unlocked content from the same row group first, then groups
        /// without series.
        /// </summary>
        private static IEnumerable<PositioningWellGroup> NoSeriesSpecialPrioFilter(IEnumerable<PositioningWellGroup> groups, PositioningRow row)
        {
            return groups.OrderByDescending(g => g.HasUnlockedContentFromGroup(row.Group))
                .ThenByDescending(g => g.NoSeriesInGroup);
        }

        /// <summary>
        /// Keeps a group if it already holds the series, has no series, or has at least as many
        /// free wells as the series has solutions, so a 4-solution series skips a group with 3 free
        /// wells that holds another series. Among the kept groups, those holding the series come
        /// first.
        /// </summary>
        private static IEnumerable<PositioningWellGroup> SeriesPrioFilter(IEnumerable<PositioningWellGroup> groups, PositioningRow row)
        {
            return groups.Where(g => g.HasContentFromSeries(row.SeriesId) || g.NoSeriesInGroup ||
                    g.FreeWells >= row.Series.NumberOfSolutions)
                .OrderByDescending(g => g.HasContentFromSeries(row.SeriesId))
                .ThenByDescending(g => g.HasContentFromSeries(row.SeriesId) || g.FreeWells >= row.Series.NumberOfSolutions)
                .ThenByDescending(g => g.NoSeriesInGroup)
                .ThenByDescending(g => g.NoWellsAreBookedExceptLocked);
        }
    }
}
