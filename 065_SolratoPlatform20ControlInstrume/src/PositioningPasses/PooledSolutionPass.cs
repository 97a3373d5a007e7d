/*
 * A singleton pass that ignores series and offers, for a row, every well group in the grouping
 * tree that already holds a well with the row's content.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning.PositioningPasses
{
    internal sealed class PooledSolutionPass : IPositioningPass
    {
        public static PooledSolutionPass Instance { get; } = new PooledSolutionPass();

        private PooledSolutionPass()
        {

        }

        public SeriesHandled SeriesHandling => SeriesHandled.Ignore;

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(
            WellGroupings groupings, PositioningRow row, TrayTimestamps timestamps)
        {
            // The full recursive list is ordered by the default tag-filter direction first, and
            // only then filtered, so that order is kept.
            return TagFilter.DefaultDirection.GetWellsInDirection(groupings.AllWellGroupsRecursively)
                .Where(g => g.HasWellWithContent(row.Content)).ToList();
        }
    }
}
