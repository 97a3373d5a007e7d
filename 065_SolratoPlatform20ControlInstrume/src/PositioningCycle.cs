/*
 * Holds one cycle's number and rows, together with two facts computed once at construction:
 * whether any row has a locked position, and the distinct series ids of its series rows.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;

    public readonly struct PositioningCycle
    {
        public PositioningCycle(int cycleNumber, IEnumerable<PositioningRow> rows)
        {
            this.CycleNumber = cycleNumber;
            this.Rows = rows;
            this.HasLockedRow = rows.Any(row => row.HasLockedPosition);
            // ToList fixes the series list at construction, while Rows is kept as passed and is
            // enumerated again by every reader.
            this.SeriesInCycle = rows.Where(row => row.IsSeriesRow).Select(row => row.SeriesId).Distinct().ToList();
        }

        public int CycleNumber { get; }

        public IEnumerable<PositioningRow> Rows { get; }

        public IEnumerable<long> SeriesInCycle { get; }

        public bool HasLockedRow { get; }
    }
}
