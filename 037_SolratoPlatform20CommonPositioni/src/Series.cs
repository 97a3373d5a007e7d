/*
 * Tracks positioning rows that share a series id, and the rows moved when such a series is placed.
 * A series stops counting as one once its first row's SeriesId is null, which ClearSeries causes
 * by nulling it on every row. SeriesCompilation indexes series by number and ignores unknown
 * numbers, except in GetSeries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning
{
    public class Series
    {
        public List<PositioningRow> Rows { get; } = new List<PositioningRow>();
        public List<PositioningRow> MovedRowsWhenPositioned { get; } = new List<PositioningRow>();

        public bool StillTreatedAsSeries => Rows.Count > 0 && Rows[0].SeriesId.HasValue;
        public int SeriesNumber { get; }

        public Series(List<PositioningRow> rows)
        {
            Rows.AddRange(rows);
            // The number comes from the first row, so an empty list or a first row without
            // SeriesId throws here.
            SeriesNumber = rows[0].SeriesId.Value;
        }

        public void ClearSeries()
        {
            if (StillTreatedAsSeries)
            {
                Rows.ForEach(r => r.SeriesId = null);
            }
        }
    }

    public class SeriesCompilation
    {
        private readonly Dictionary<int, Series> _series = new Dictionary<int, Series>();

        public void AddSeries(Series series)
        {
            // Adding a second series with the same number throws.
            _series.Add(series.SeriesNumber, series);
        }

        public Series GetSeries(int seriesNumber) => _series[seriesNumber];

        public void ClearSeries(int seriesNumber) => GetOrNull(seriesNumber)?.ClearSeries();

        public void AddMovedRow(int seriesNumber, PositioningRow row) => GetOrNull(seriesNumber)?.MovedRowsWhenPositioned.Add(row);

        /// <summary>
        /// Returns null rather than an empty sequence for an unknown series number.
        /// </summary>
        public IEnumerable<PositioningRow> GetRowsMovedByPartialSeriesPlacement(int seriesNumber) => GetOrNull(seriesNumber)?.MovedRowsWhenPositioned;

        /// <summary>
        /// Cleared series stay stored but are left out here, while GetSeries still returns them.
        /// </summary>
        public IEnumerable<Series> AllCurrentSeries => _series.Values.Where(s => s.StillTreatedAsSeries);

        private Series GetOrNull(int seriesNumber) => _series.TryGetValue(seriesNumber, out Series series) ? series : null;
    }
}
