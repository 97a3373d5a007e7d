/*
 * Places positioning requests (rows) into a fixed pool of wells, moving each well from the
 * available list to the booked set when its first row arrives and back when its last row leaves. A
 * request is either pooled into a booked well whose first row had the same content, or given a
 * fresh well taken from the end of the available list. Every add and remove keeps several indexes
 * in step: row to well, locked position to well, content to wells, and counting sets of series ids
 * and of locked and unlocked row groups. Each change registers its inverse with the backtracker
 * and drops the cached lowest-priority movable well. MapCurrentWellsToPositions then turns booked
 * wells into positioned rows.
 */
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Positioning.Positions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class PositioningWellGroup
    {
        /// <summary>
        /// Sentinel returned when no booked well can be fully moved; TryEmptyLeastPrioWell compares
        /// against it by reference, and it is never booked.
        /// </summary>
        private static PositioningWell NoWellFoundForMinimumPrio { get; } = new PositioningWell(1, 1, 0, supportsReturn: true);

        /// <summary>
        /// Backing field for MinimumPrioMovableWell; null means it must be recomputed on the next
        /// read.
        /// </summary>
        private PositioningWell _minimumPrioWellCache;

        private HashSet<PositioningWell> BookedWells { get; } = new();
        private Dictionary<PositioningRow, PositioningWell> RowToWellMapping { get; } = new();
        private Dictionary<InjectPosition, PositioningWell> PositionToWellMapping { get; } = new();
        private Dictionary<PositioningRowGroup, HashSet<PositioningWell>> GroupToWellMapping { get; } = new();
        /// <summary>
        /// Keyed by the content of the row that booked the well, so a well appears here exactly
        /// while it is booked.
        /// </summary>
        private Dictionary<OptimizedRowContent, List<PositioningWell>> ContentToWellsMapping { get; } = new();
        /// <summary>
        /// Multisets, so a series or group placed by several rows stays present until each of those
        /// rows has been removed.
        /// </summary>
        private CountingHashSet<long> SeriesInGroup { get; } = new();
        /// <summary>
        /// Locked positions whose request is not treated as locked when linking.
        /// </summary>
        private CountingHashSet<InjectPosition> FakeLockedWells { get; } = new();
        private CountingHashSet<PositioningRowGroup> UnlockedGroupsInGroup { get; } = new();
        private CountingHashSet<PositioningRowGroup> LockedGroupsInGroup { get; } = new();

        public PositioningWellGroup(IEnumerable<PositioningWell> wells, IEnumerable<InjectPosition> positions)
        {
            AvailableWells = wells.ToList();
            // Dead and mix volume come from the first well only; an empty sequence gives 0 for
            // both.
            WellDeadVolume = wells.FirstOrDefault()?.DeadVolume ?? 0;
            MaxMixVolume = wells.FirstOrDefault()?.AvailableMixVolume ?? 0;
            Positions = new HashSet<InjectPosition>(positions);
        }

        /// <summary>
        /// Compares the count against 1 when the NoSeries id is present and against 0 otherwise, so
        /// rows without a series do not count as a series.
        /// </summary>
        public bool NoSeriesInGroup => SeriesInGroup.Count <= (SeriesInGroup.HasAny(SeriesInfo.NoSeries.Id) ? 1 : 0);

        /// <summary>
        /// True when every booked well is explained by a real locked position: booked count equals
        /// mapped locked positions minus fake-locked entries. With nothing booked and nothing
        /// locked this is 0 == 0 - 0.
        /// </summary>
        public bool NoWellsAreBookedExceptLocked => BookedWells.Count == PositionToWellMapping.Count - FakeLockedWells.Count;

        public bool AllWellsAreBooked => AvailableWells.Count <= 0;

        public bool HasAnyLockedPosition => PositionToWellMapping.Count > 0;

        /// <summary>
        /// long.MinValue when only locked wells are booked; otherwise the highest MaximumPriority
        /// over all booked wells, locked ones included.
        /// </summary>
        public long MaximumPriorityWell => NoWellsAreBookedExceptLocked ? long.MinValue : BookedWells.Max(well => well.MaximumPriority);

        /// <summary>
        /// Counts distinct row groups among the rows currently placed.
        /// </summary>
        public int NumberOfGroupsInGroup => RowToWellMapping.Keys.Select(row => row.Group).Distinct().Count();

        public int FreeWells => AvailableWells.Count;

        public int NumberOfWells => FreeWells + BookedWells.Count;

        public int WellDeadVolume { get; }

        public int MaxMixVolume { get; }

        private List<PositioningWell> AvailableWells { get; }

        private HashSet<InjectPosition> Positions { get; }

        /// <summary>
        /// Computed lazily by FindMinimumPrioMovableWell and reset to null through the setter after
        /// every change to the wells.
        /// </summary>
        private PositioningWell MinimumPrioMovableWell
        {
            get
            {
                if (_minimumPrioWellCache != null)
                {
                    return _minimumPrioWellCache;
                }

                _minimumPrioWellCache = FindMinimumPrioMovableWell();
                return _minimumPrioWellCache;
            }
            set => _minimumPrioWellCache = value;
        }

        public bool HasUnlockedContentFromGroup(PositioningRowGroup group)
        {
            return UnlockedGroupsInGroup.GetCountFor(group) > 0;
        }

        public bool HasWellWithContent(OptimizedRowContent content)
        {
            return ContentToWellsMapping.ContainsKey(content);
        }

        public bool HasContentFromSeries(long series)
        {
            // Ids at or below the NoSeries id never count as a series.
            return series > SeriesInfo.NoSeries.Id && SeriesInGroup.HasAny(series);
        }

        public bool IsPositionPartOfGroup(InjectPosition position)
        {
            return Positions.Contains(position);
        }

        public IEnumerable<InjectPosition> AllPositions => Positions;

        /// <summary>
        /// Wells holding real (non-faked) rows are visited from highest to lowest priority. A well
        /// with its own Position keeps it; any other takes the first free position when its group
        /// direction is ascending and the last one otherwise. Example: free [A, B, C], an ascending
        /// well gets A, then a descending one gets C. Once the free positions run out, remaining
        /// wells without a position are left out of the result.
        /// </summary>
        public IEnumerable<PositionedRows> MapCurrentWellsToPositions(IEnumerable<InjectPosition> outsidePositions = null)
        {
            List<PositionedRows> mapped = new();
            // Free positions are the given outside positions, or else this group's positions not
            // already claimed by a locked row.
            LinkedList<InjectPosition> restPositions =
                outsidePositions != null
                    ? new LinkedList<InjectPosition>(outsidePositions)
                    : new LinkedList<InjectPosition>(AllPositions.Where(pos => !PositionToWellMapping.ContainsKey(pos)));

            var wellsWithContent = BookedWells.Where(w => !w.HasOnlyFakedRows).OrderByDescending(well => well.MaximumPriority);
            foreach (PositioningWell well in wellsWithContent)
            {
                // Reported volume includes the well's dead volume, as in GetVolume.
                int totalVolume = well.AllocatedVolume + well.DeadVolume;
                if (well.Position != null)
                {
                    mapped.Add(new PositionedRows(well.Position, well.PlacedRows, totalVolume));
                }
                else if (restPositions.Count > 0)
                {
                    InjectPosition pos;
                    if (well.GuidingGroup.PositioningDirection.WellDirection == Direction.Ascending)
                    {
                        pos = restPositions.First.Value;
                        restPositions.RemoveFirst();
                    }
                    else
                    {
                        pos = restPositions.Last.Value;
                        restPositions.RemoveLast();
                    }

                    mapped.Add(new PositionedRows(pos, well.PlacedRows, totalVolume));
                }
            }

            return mapped;
        }

        public int GetVolume(InjectPosition pos)
        {
            // Only positions mapped by locked rows have a volume here; others return 0.
            return PositionToWellMapping.TryGetValue(pos, out var well) ? well.AllocatedVolume + well.DeadVolume : 0;
        }

        public bool TryPoolOrAddNew(PositioningRequest request, IBacktracker backtracker, IErrorReporter reporter)
        {
            // Pooling is tried before booking so that an existing well is filled before a new one
            // is used.
            return TryPool(request, backtracker, reporter) || TryBookNew(request, backtracker, reporter);
        }

        public bool TryPool(PositioningRequest request, IBacktracker backtracker, IErrorReporter reporter)
        {
            // Locked requests never pool by content; they join only the well already mapped to
            // their locked position, and TryBookNew handles the first row for that position.
            if (request.IsForLockedPosition)
            {
                if (IsPositionPartOfGroup(request.LockedPosition)
                    && PositionToWellMapping.TryGetValue(request.LockedPosition, out var wellWithLockedPosition)
                    && TryAddToWell(wellWithLockedPosition, request, reporter, newWellIndexHint: -1))
                {
                    // The undo is given NullBacktracker so undoing does not record further undo
                    // steps.
                    backtracker.Register(() => Remove(request.Row, NullBacktracker.Singleton));
                    return true;
                }

                return false;
            }

            // Pooling needs both permission from the request and a booked well whose content
            // matches; wells are tried in the order they were booked.
            if (!request.AllowsPooling || !ContentToWellsMapping.TryGetValue(request.Row.Content, out var poolableWells))
            {
                return false;
            }

            for (int i = 0; i < poolableWells.Count; ++i)
            {
                PositioningWell wellWithContent = poolableWells[i];
                if (TryAddToWell(wellWithContent, request, reporter, newWellIndexHint: -1))
                {
                    MinimumPrioMovableWell = null;

                    backtracker.Register(
                        () => Remove(request.Row, NullBacktracker.Singleton)
                    );

                    return true;
                }
            }

            return false;
        }

        public bool TryBookNew(PositioningRequest request, IBacktracker backtracker, IErrorReporter reporter)
        {
            // A locked request is rejected when its position is outside this group or already has
            // a well, because that case belongs to TryPool.
            if (AllWellsAreBooked)
            {
                return false;
            }

            if (request.IsForLockedPosition
                && !IsPositionPartOfGroup(request.LockedPosition))
            {
                return false;
            }

            if (request.IsForLockedPosition
                && PositionToWellMapping.ContainsKey(request.LockedPosition))
            {
                return false;
            }

            // The last available well is taken so its index can be passed as a hint and removed
            // without searching the list.
            var newWell = AvailableWells[AvailableWells.Count - 1];

            if (TryAddToWell(newWell, request, reporter, AvailableWells.Count - 1))
            {
                MinimumPrioMovableWell = null;

                backtracker.Register(() => Remove(request.Row, NullBacktracker.Singleton));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Shared add path for pooling, booking and undo; on success all indexes are updated, on
        /// failure nothing is changed.
        /// </summary>
        private bool TryAddToWell(PositioningWell newWell, PositioningRequest request, IErrorReporter errorReporter, int newWellIndexHint)
        {
            // Read before TryAdd, since adding makes the well non-empty; it decides whether the
            // well moves from available to booked.
            bool wellIsEmpty = newWell.IsEmpty;

            if (!newWell.TryAdd(request, errorReporter))
            {
                return false;
            }

            MinimumPrioMovableWell = null;

            if (wellIsEmpty)
            {
                // A negative hint means the index is unknown, so the well is found by a search of
                // the list.
                if (newWellIndexHint < 0)
                {
                    AvailableWells.Remove(newWell);
                }
                else
                {
                    AvailableWells.RemoveAt(newWellIndexHint);
                }

                BookedWells.Add(newWell);
                // The content index is set only for the first row, so the well is filed under that
                // row's content.
                AddWellWithContent(request.Row.Content, newWell);
            }

            // Unlocked or faked requests count toward series and unlocked groups, all others
            // toward locked groups; Remove and EmptyWell test the same condition so the counts
            // stay balanced.
            if (!request.TreatAsLockedWhenLinking || request.IsFaked)
            {
                SeriesInGroup.Add(request.Row.SeriesId);
                UnlockedGroupsInGroup.Add(request.Row.Group);
            }
            else
            {
                LockedGroupsInGroup.Add(request.Row.Group);
            }

            // Dictionary.Add throws if the row is already placed in a well of this group.
            RowToWellMapping.Add(request.Row, newWell);

            // Only the first row for a locked position maps that position to the well.
            if (request.IsForLockedPosition
                && !PositionToWellMapping.ContainsKey(request.LockedPosition))
            {
                PositionToWellMapping.Add(request.LockedPosition, newWell);
            }

            if (request.IsForLockedPosition && !request.TreatAsLockedWhenLinking)
            {
                FakeLockedWells.Add(request.LockedPosition);
            }

            return true;
        }

        /// <summary>
        /// Rows are collected with ToList first because Remove changes the wells being enumerated.
        /// Rows with a locked position are excluded because Remove throws on them, and mix-well
        /// rows are kept as well.
        /// </summary>
        public IEnumerable<PositioningRow> RemoveAllNonSeriesRows(IBacktracker backtracker)
        {
            var nonSeriesRows = BookedWells
                .SelectMany(well => well.PlacedRows)
                .Where(row => !row.IsSeriesRow && !row.HasLockedPosition && !row.IsMixWellRow)
                .ToList();

            foreach (PositioningRow row in nonSeriesRows)
            {
                if (!Remove(row, backtracker))
                {
                    throw new Exception("Failed to remove row that exists in group");
                }
            }

            return nonSeriesRows;
        }

        /// <summary>
        /// Returns every booked well to the available list, empties all indexes and wells, and
        /// registers nothing with a backtracker, so it cannot be undone.
        /// </summary>
        public void Clear()
        {
            PositionToWellMapping.Clear();
            RowToWellMapping.Clear();
            ContentToWellsMapping.Clear();

            // Must run before BookedWells is cleared, or the booked wells would be lost from the
            // pool.
            AvailableWells.AddRange(BookedWells);

            GroupToWellMapping.Clear();
            BookedWells.Clear();
            SeriesInGroup.Clear();
            UnlockedGroupsInGroup.Clear();
            LockedGroupsInGroup.Clear();
            FakeLockedWells.Clear();

            foreach (PositioningWell well in AvailableWells)
            {
                well.Clear();
            }

            MinimumPrioMovableWell = null;
        }

        /// <summary>
        /// Returns false when the row is not placed in this group; throws for locked rows and when
        /// the well does not hold the row it is mapped to.
        /// </summary>
        public bool Remove(PositioningRow row, IBacktracker backtracker)
        {
            if (row.HasLockedPosition)
            {
                throw new ArgumentException("FATAL POSITIONING ERROR: Cannot remove a locked row.");
            }

            if (!RowToWellMapping.TryGetValue(row, out PositioningWell well))
            {
                return false;
            }

            // Read before the row leaves the well; the request drives the counter updates and the
            // undo.
            var request = well.GetRequestForRow(row);

            if (!well.Remove(row))
            {
                throw new ArgumentException("FATAL POSITIONING ERROR: Row was not in the expected well.");
            }

            if (row.HasLockedPosition && well.LockedRows <= 0)
            {
                PositionToWellMapping.Remove(row.Position);
            }

            if (request.IsForLockedPosition && !request.TreatAsLockedWhenLinking)
            {
                FakeLockedWells.RemoveOne(request.LockedPosition);
            }

            if (!request.TreatAsLockedWhenLinking || request.IsFaked)
            {
                SeriesInGroup.RemoveOne(row.SeriesId);
                UnlockedGroupsInGroup.RemoveOne(request.Row.Group);
            }
            else
            {
                LockedGroupsInGroup.RemoveOne(request.Row.Group);
            }

            RowToWellMapping.Remove(row);

            MinimumPrioMovableWell = null;

            // An emptied well goes back to the available list, and its undo books a well again. A
            // well that still holds rows gets the row re-added directly.
            if (well.IsEmpty)
            {
                BookedWells.Remove(well);
                AvailableWells.Add(well);
                RemoveWellWithContent(row.Content, well);
                backtracker.Register(() => { TryBookNew(request, NullBacktracker.Singleton, IgnoreErrorsReporter.RowErrors); });
            }
            else
            {
                backtracker.Register(() => TryAddToWell(well, request, IgnoreErrorsReporter.RowErrors, newWellIndexHint: -1));
            }

            return true;
        }

        /// <summary>
        /// Empties the movable well with the lowest maximum priority when that priority is at most
        /// prio, and returns its requests so they can be placed again. Example: prio 5 empties a
        /// well with priority 3 or 5 but returns null for priority 7; null is also returned when no
        /// movable well exists.
        /// </summary>
        public PositioningRequest[] TryEmptyLeastPrioWell(long prio, IBacktracker backtracker)
        {
            var minWell = MinimumPrioMovableWell;
            return minWell == NoWellFoundForMinimumPrio || minWell.MaximumPriority > prio ? null : EmptyWell(minWell, backtracker);
        }

        /// <summary>
        /// Only wells whose rows can all be moved qualify; among them the lowest MaximumPriority
        /// wins, and on a tie the first one met is kept.
        /// </summary>
        private PositioningWell FindMinimumPrioMovableWell()
        {
            PositioningWell mostEmptyWell = null;
            long minimumPrio = long.MaxValue;

            foreach (PositioningWell well in BookedWells)
            {
                if (!well.AllRowsCanBeMoved)
                {
                    continue;
                }

                long wellMinPrio = well.MaximumPriority;
                if (wellMinPrio < minimumPrio)
                {
                    mostEmptyWell = well;
                    minimumPrio = wellMinPrio;
                }
            }

            return mostEmptyWell ?? NoWellFoundForMinimumPrio;
        }

        /// <summary>
        /// Unwinds every row of the well in one pass, mirroring Remove row by row, then clears the
        /// well and returns it to the available list.
        /// </summary>
        private PositioningRequest[] EmptyWell(PositioningWell well, IBacktracker backtracker)
        {
            if (well.IsEmpty)
            {
                return Array.Empty<PositioningRequest>();
            }
            
            PositioningRequest[] requests = new PositioningRequest[well.NumberOfPlacedRows];
            int i = 0;
            foreach (PositioningRow row in well.PlacedRows)
            {
                // The well is filed under a single content, so its entry is dropped once.
                if (i == 0)
                {
                    RemoveWellWithContent(row.Content, well);
                }

                var request = well.GetRequestForRow(row);
                requests[i++] = request;

                if (request.IsForLockedPosition && !request.TreatAsLockedWhenLinking)
                {
                    FakeLockedWells.RemoveOne(request.LockedPosition);
                }

                if (!request.TreatAsLockedWhenLinking || request.IsFaked)
                {
                    SeriesInGroup.RemoveOne(row.SeriesId);
                    UnlockedGroupsInGroup.RemoveOne(request.Row.Group);
                }
                else
                {
                    LockedGroupsInGroup.RemoveOne(request.Row.Group);
                }

                RowToWellMapping.Remove(row);
            }

            well.Clear();
            BookedWells.Remove(well);
            AvailableWells.Add(well);
            MinimumPrioMovableWell = null;

            // AvailableWells.Add appends, so as long as no other well has been returned since,
            // TryBookNew on the first request picks this same well, which the following
            // TryAddToWell calls rely on.
            backtracker.Register(() =>
            {
                for (int j = 0; j < requests.Length; j++)
                {
                    if (j == 0)
                    {
                        TryBookNew(requests[j], NullBacktracker.Singleton, IgnoreErrorsReporter.NoErrors);
                    }
                    else
                    {
                        TryAddToWell(well, requests[j], IgnoreErrorsReporter.NoErrors, newWellIndexHint: -1);
                    }
                }
            });

            return requests;
        }

        private void RemoveWellWithContent(OptimizedRowContent content, PositioningWell well)
        {
            Remove(ContentToWellsMapping, content, well, "FATAL POSITIONING ERROR: Well did not have the expected content according to mapper.");
        }

        private void AddWellWithContent(OptimizedRowContent content, PositioningWell well)
        {
            Add(ContentToWellsMapping, content, well);
        }

        /// <summary>
        /// Multi-map add that creates the value collection the first time a key is seen.
        /// </summary>
        private void Add<TKey, TValue, TCollection>(Dictionary<TKey, TCollection> dict, TKey key, TValue value)
            where TCollection : ICollection<TValue>, new()
        {
            if (!dict.TryGetValue(key, out TCollection col))
            {
                col = new TCollection();
                dict.Add(key, col);
            }

            col.Add(value);
        }

        /// <summary>
        /// Throws when the key or value is missing, and drops a key once its collection is empty so
        /// ContainsKey in HasWellWithContent stays accurate.
        /// </summary>
        private void Remove<TKey, TValue, TCollection>(
            Dictionary<TKey, TCollection> dict, TKey key, TValue value, string errorMessageOnMissing)
            where TCollection : ICollection<TValue>, new()
        {
            if (!dict.TryGetValue(key, out TCollection col) || !col.Remove(value))
            {
                throw new ArgumentException(errorMessageOnMissing);
            }

            if (col.Count <= 0)
            {
                dict.Remove(key);
            }
        }
    }
}
