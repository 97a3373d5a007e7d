/*
 * Wraps a sorted list of cycle numbers as one result-table cell value that shows as a
 * comma-separated list and sorts element by element. The constructor builds the display text once
 * from the same list that comparison, equality and hashing read later, so that list must not
 * change after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public readonly struct CyclesColumnValue : IComparable, IEquatable<CyclesColumnValue>
    {
        private readonly string _text;
        private readonly IReadOnlyList<short> _sortedCycleNumbers;
        public short FirstCycleNumber { get; }

        public CyclesColumnValue(IReadOnlyList<short> sortedCycleNumbers)
        {
            _sortedCycleNumbers = sortedCycleNumbers;
            // Reading index 0 means the list must be non-empty; an empty list throws here.
            FirstCycleNumber = sortedCycleNumbers[0];
            _text = string.Join(", ", sortedCycleNumbers.Select(n => Formatter.FormatInteger(n)));
        }

        public int CompareTo(object obj)
        {
            if (obj is not CyclesColumnValue other)
            {
                // Any object that is not a CyclesColumnValue, null included, compares as equal.
                return 0;
            }

            var thisList = _sortedCycleNumbers;
            var otherList = other._sortedCycleNumbers;
            var maxCount = Math.Max(thisList.Count, otherList.Count);

            // The loop runs to the longer list's length, and ElementAtOrDefault yields 0 past the
            // end of the shorter one. For example, [1, 2] against [1, 2, 3] compares 0 with 3 at
            // index 2 and returns a negative result.
            for (var idx = 0; idx < maxCount; idx++)
            {
                var comparison = thisList.ElementAtOrDefault(idx).CompareTo(otherList.ElementAtOrDefault(idx));
                if (comparison != 0)
                {
                    return comparison;
                }
            }

            return 0;
        }

        public override string ToString()
        {
            return _text;
        }

        public bool Equals(CyclesColumnValue other)
        {
            return _sortedCycleNumbers.SequenceEqual(other._sortedCycleNumbers);
        }

        public override bool Equals(object obj)
        {
            return obj is CyclesColumnValue other && Equals(other);
        }

        /// <summary>
        /// Hashes the list contents, consistent with Equals comparing contents.
        /// </summary>
        public override int GetHashCode()
        {
            // A default-constructed struct has a null list and hashes to 0.
            if (_sortedCycleNumbers == null)
            {
                return 0;
            }

            var hash = 17;
            foreach (var n in _sortedCycleNumbers)
            {
                // Worked example for [2, 5]: 17 * 31 + 2 = 529, then 529 * 31 + 5 = 16404. The
                // unchecked context lets long lists wrap instead of throwing.
                hash = unchecked(hash * 31 + n);
            }

            return hash;
        }

        public static bool operator ==(CyclesColumnValue left, CyclesColumnValue right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CyclesColumnValue left, CyclesColumnValue right)
        {
            return !left.Equals(right);
        }
    }
}
