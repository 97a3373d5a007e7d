/*
 * Groups positioning rows that share one concentration series number so they can be kept together
 * and later released from that grouping. The group counts as a series only while its first row
 * still carries a number; ClearSeries nulls the number on every row, after which it is no longer
 * treated as one.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Positioning
{
    public class ConcentrationSeries
    {
        /// <summary>
        /// Rows must be non-empty and the first row must carry a series number, otherwise the
        /// indexer or .Value throws. SeriesNumber is read once here and kept even after
        /// ClearSeries.
        /// </summary>
        public ConcentrationSeries(List<PositioningRow> rows)
        {
            this.Rows.AddRange(rows);
            this.SeriesNumber = rows[0].ConcentrationSeries.Value;
        }

        public bool StillTreatedAsConcentrationSeries
        {
            get
            {
                if (this.Rows.Count > 0)
                {
                    return this.Rows[0].ConcentrationSeries.HasValue;
                }

                return false;
            }
        }

        public void ClearSeries()
        {
            if (this.StillTreatedAsConcentrationSeries)
            {
                this.Rows.ForEach(r => r.ConcentrationSeries = null);
            }
        }

        public int SeriesNumber { get; }

        /// <summary>
        /// Concentration series can only be split between trays. Tray affinity contains which tray the series has its row/s placed.
        /// </summary>
        public int TrayAffinity { get; set; }

        public List<PositioningRow> Rows { get; } = new List<PositioningRow>();

        public List<PositioningRow> MovedRowsWhenPositioned { get; } = new List<PositioningRow>();
    }
}
