/*
 * Indexes which concentration series appear in which cycles of a method, in both directions.
 * Construction flattens every positioning row from the handler and maps each solution position to
 * the cycles that inject from it. It then joins the rows that carry a series id to those cycles
 * through their inject position. The two lookups only read the resulting maps.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    internal sealed class SeriesAndCycleLookupTable
    {
        private Method _method;
        private List<PositioningRow> _positioningRows;


        private readonly Dictionary<CycleDataRow, HashSet<int>> _cyclesToConcSeriesMap = new Dictionary<CycleDataRow, HashSet<int>>();
        private readonly Dictionary<int, HashSet<CycleDataRow>> _series = new Dictionary<int, HashSet<CycleDataRow>>();
        private readonly Dictionary<InjectPosition, HashSet<CycleDataRow>> _positionToCyclesMap = new Dictionary<InjectPosition, HashSet<CycleDataRow>>();

        public SeriesAndCycleLookupTable(Method method, IPositioningHandler handler)
        {
            _method = method;
            var positioningCycles = handler.BuildCyclePositionList(true);
            _positioningRows = positioningCycles.SelectMany(c => c.Rows).ToList();

            Precompute();
        }

        /// <summary>
        /// An unknown series number throws KeyNotFoundException here, and no empty set is created
        /// for it.
        /// </summary>
        public IEnumerable<CycleDataRow> GetCyclesWithSeries(int seriesNumber) => _series[seriesNumber];

        /// <summary>
        /// An unknown cycle gets an empty set added to the map and returned, so this lookup does
        /// not throw.
        /// </summary>
        public IEnumerable<int> GetSeriesInCycle(CycleDataRow cycle) => Get(_cyclesToConcSeriesMap, cycle);

        private void Precompute()
        {
            // This must run first because the series loop below indexes _positionToCyclesMap. A
            // series row whose inject position no cycle uses throws KeyNotFoundException there.
            PrecomputeCyclesAndPositions();

            // Rows without a series id are skipped. Example: series 3 has rows at P1 and P2,
            // cycles C1 and C2 use P1, and C2 uses P2. Series 3 then maps to {C1, C2}, and both
            // cycles map to {3}.
            var seriesGroups = _positioningRows.Where(rr => rr.SeriesId.HasValue).GroupBy(g => g.SeriesId.Value);
            foreach (var groupFilteredBySeries in seriesGroups)
            {
                int concSeriesNumber = groupFilteredBySeries.Key;

                var positionFilteredByCycle = groupFilteredBySeries.SelectMany(s => _positionToCyclesMap[s.InjectPosition]);
                foreach (var cyclesOfSeries in positionFilteredByCycle)
                {
                    AddConcSeriesToCycleMapping(concSeriesNumber, cyclesOfSeries);
                }
            }
        }

        private void PrecomputeCyclesAndPositions()
        {
            var cycles = _method.AssaySteps.SelectMany(s => s.TotalCycleRunCollection.CycleInstanceList).Select(r => r.CycleDataRow);
            foreach (var cycle in cycles)
            {
                // Only the first channel's solution position of each position row counts, and null
                // positions are left out.
                var solutionPositions = from s in cycle.TotalCommandCycleDataList()
                                        from r in s.PositionRows 
                                        select r.Channels[0].SolutionPosition into sp
                                        where sp != null
                                        select sp;

                foreach (InjectPosition position in solutionPositions)
                {
                    AddPositionToCycleMapping(position, cycle);
                }
            }
        }

        private void AddConcSeriesToCycleMapping(int seriesNumber, CycleDataRow cycle)
        {
            Get(_series, seriesNumber).Add(cycle);
            Get(_cyclesToConcSeriesMap, cycle).Add(seriesNumber);
        }

        private void AddPositionToCycleMapping(InjectPosition pos, CycleDataRow cycle)
        {
            Get(_positionToCyclesMap, pos).Add(cycle);
        }

        /// <summary>
        /// Returns the set for the key, creating and storing an empty one on first use, so callers
        /// can add to it without checking.
        /// </summary>
        private static HashSet<T> Get<K, T>(Dictionary<K, HashSet<T>> dictionary, K key)
        {
            HashSet<T> list;

            if (!dictionary.TryGetValue(key, out list))
            {
                list = new HashSet<T>();
                dictionary.Add(key, list);
            }

            return list;
        }
    }
}
