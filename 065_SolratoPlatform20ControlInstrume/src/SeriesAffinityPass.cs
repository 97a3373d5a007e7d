/*
 * Orders the candidate well groups for a row after filtering them by the row group's plate and
 * well affinity tags and its required capabilities. Rows outside any series prefer groups with
 * unlocked content from their row group, then groups without series, then groups with no bookings
 * except locked ones, then MaximumPriorityWell. Series rows prefer groups that already hold their
 * series.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
	internal sealed class SeriesAffinityPass : IPositioningPass
	{
		public SeriesHandled SeriesHandling => SeriesHandled.Handle;

		public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(WellGroupings groupings, PositioningRow row, TrayTimestamps timestamps)
		{
			var rowGroup = row.Group;
			var filter = new TagFilter(rowGroup.PlateAfinity.Concat(rowGroup.WellAfinity), rowGroup.RequiredCapabilities);
			if (row.SeriesId == PositioningRow.NoSeries)
			{
				return filter.FilterAndPrioritize(groupings, rowGroup, g => g.OrderByDescending(a => a.HasUnlockedContentFromGroup(row.Group))
					.ThenByDescending(b => b.NoSeriesInGroup)
					.ThenByDescending(c => c.NoWellsAreBookedExceptLocked)
					.ThenByDescending(e => e.MaximumPriorityWell));
			}

			return filter.FilterAndPrioritize(groupings, rowGroup,
				g => g.OrderByDescending(a => a.HasContentFromSeries(row.SeriesId))
					.ThenByDescending(b => b.HasUnlockedContentFromGroup(row.Group)));
		}
	}
}
