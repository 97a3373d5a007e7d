/*
 * Memoizes the well-group order that a wrapped positioning pass returns for each tray and row, so
 * repeated lookups skip the wrapped pass. When timestamp testing is on, the whole cache is dropped
 * whenever the tray's LastTrayChange differs from the one seen last. Placements stamp that value
 * after they change a tray.
 */
namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Common.Positioning;

    internal sealed class CachedPositioningPass : IPositioningPass
    {
        /// <summary>
        /// Keyed by tray and row together, so the same row looked up on another tray is a separate
        /// entry. Without timestamp testing, entries are never removed.
        /// </summary>
        private Dictionary<(WellGroupings groupings, PositioningRow row), IEnumerable<PositioningWellGroup>> Cache { get; } = new();

        public CachedPositioningPass(IPositioningPass pass, bool testForTimestamp)
        {
            this.Pass = pass ?? throw new ArgumentNullException(nameof(pass));
            this.TestForTimestamp = testForTimestamp;
        }

        public SeriesHandled SeriesHandling => this.Pass.SeriesHandling;

        private IPositioningPass Pass { get; }

        private bool TestForTimestamp { get; }

        private Timestamp ExpectedTimestamp { get; set; }

        public IEnumerable<PositioningWellGroup> GetWellGroupsInPriorityOrderForGroup(
            WellGroupings groupings,
            PositioningRow row,
            TrayTimestamps timestamps)
        {
            // Only one expected timestamp is kept, so alternating between trays whose timestamps
            // differ clears the cache on each switch.
            if (this.TestForTimestamp && this.ExpectedTimestamp != timestamps.LastTrayChange)
            {
                this.Cache.Clear();
                this.ExpectedTimestamp = timestamps.LastTrayChange;
            }

            var key = (groupings, row);

            if (!this.Cache.TryGetValue(key, out IEnumerable<PositioningWellGroup> wellGroups))
            {
                // On a miss the wrapped pass is asked once, and the sequence it returns is stored
                // as is.
                wellGroups = this.Pass.GetWellGroupsInPriorityOrderForGroup(groupings, row, timestamps);
                this.Cache.Add(key, wellGroups);
            }

            return wellGroups;
        }

        public override string ToString()
        {
            return "Cached " + this.Pass.GetType().Name;
        }
    }
}
