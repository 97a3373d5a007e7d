using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning
{
    public class ConcentrationSeriesCompilation
    {
        /// <summary>
        /// Keyed by series number, so adding two series with the same number throws.
        /// </summary>
        private Dictionary<int, ConcentrationSeries> _series = new Dictionary<int, ConcentrationSeries>();

        public void AddSeries(ConcentrationSeries series)
        {
            this._series.Add(series.SeriesNumber, series);
        }

        public ConcentrationSeries GetSeries(int seriesNumber)
        {
            return this._series[seriesNumber];
        }

        /// <summary>
        /// Remove all information about this concentration series (it does not touch the actual Rows, just the concentration series number information.
        /// This is done when it is possible to remove a concentration series restriction if it is not possible to place all series rows in the same tray).
        /// </summary>
        public void ClearSeries(int seriesNumber)
        {
            this.GetOrNull(seriesNumber)?.ClearSeries();
        }
        public void AddMovedRow(int seriesNumber, PositioningRow row)
        {
            this.GetOrNull(seriesNumber)?.MovedRowsWhenPositioned.Add(row);
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the series number is unknown.
        /// </summary>
        public IEnumerable<PositioningRow> GetRowsMovedByPartialConcentrationSeriesPlacement(int seriesNumber)
        {
            return this.GetOrNull(seriesNumber)?.MovedRowsWhenPositioned;
        }

        /// <summary>
        /// Gets all concentration series that are still treated as such (some concentration series might have been "removed" during positioning if it is not possible to
        /// have all members of the series in the same tray)
        /// </summary>
        public IEnumerable<ConcentrationSeries> AllCurrentConcentrationSeries => this._series.Values.Where(s => s.StillTreatedAsConcentrationSeries);

        private ConcentrationSeries GetOrNull(int seriesNumber)
        {
            return this._series.TryGetValue(seriesNumber, out ConcentrationSeries series) ? series: null;
        }
    }
}
