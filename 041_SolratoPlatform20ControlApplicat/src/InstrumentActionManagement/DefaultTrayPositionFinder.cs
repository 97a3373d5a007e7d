/*
 * Chooses tray positions, numbered 1 to a maximum, for a request of a given size, using a list of
 * positions already in use. While enough positions are free, it takes the smallest run of
 * consecutive free positions that fits, keeping larger runs open; otherwise it takes the lowest
 * free positions. When more positions are required than are free, it takes every free position and
 * then reuses used ones in the order built from the used list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement
{
    public class DefaultTrayPositionFinder
    {
        private readonly int _maxTrayPosition;
        /// <summary>
        /// May contain duplicates, and its order decides which used positions are reused first.
        /// </summary>
        private readonly IReadOnlyList<int> _usedTrayPositions;

        public int NumberOfFreeTrayPositions { get; }

        public DefaultTrayPositionFinder(IReadOnlyList<int> usedTrayPositions, int maxTrayPosition)
        {
            _maxTrayPosition = maxTrayPosition;
            if (usedTrayPositions == null) // Dummy list is accepted, if there is no real list available, which is the case during tests.
                usedTrayPositions = new List<int>().AsReadOnly();
            _usedTrayPositions = usedTrayPositions;

            // Duplicates count once, so max 10 with used [3,3,5] gives 8; the result never goes
            // below zero.
            NumberOfFreeTrayPositions = Math.Max(0, _maxTrayPosition - usedTrayPositions.Distinct().Count());
        }


        public static IReadOnlyList<int> GetFreeShelves(int maxTrayPosition, IReadOnlyList<int> usedTrays)
        {
            var freeTrays = new List<int>();
            // Positions come out in ascending order, so fallbacks that take from the front get the
            // lowest free positions.
            for (var trayPosition = 1; trayPosition <= maxTrayPosition; trayPosition++)
            {
                var isFree = !usedTrays.Contains(trayPosition);
                if (isFree)
                    freeTrays.Add(trayPosition);
            }
            return freeTrays;
        }

        private class Gap
        {
            public Gap(int startPosition)
            {
                StartPosition = startPosition;
                EndPosition = startPosition;
            }

            public int StartPosition { get; }
            /// <summary>
            /// Both ends count, so a gap that starts and ends at 4 has size 1.
            /// </summary>
            public int Size => EndPosition - StartPosition + 1;
            public int EndPosition { get; set; }
        }

        private static IEnumerable<Gap> FindGaps(IEnumerable<int> freeTrays)
        {
            var gaps = new List<Gap>();
            Gap currentGap = null;

            // Sorting lets a position extend the current gap only when it directly follows the
            // gap's end, so free {2,3,5,6,7} yields gaps 2-3 and 5-7.
            foreach (var freeTray in freeTrays.OrderBy(i => i))
            {
                if (currentGap != null && currentGap.EndPosition + 1 == freeTray)
                    currentGap.EndPosition = freeTray;
                else
                {
                    currentGap = new Gap(freeTray);
                    gaps.Add(currentGap);
                }
            }

            // Smallest gaps come first, and OrderBy is stable, so gaps of equal size keep their
            // ascending start order.
            return gaps.OrderBy(g => g.Size);
        }


        private static IEnumerable<int> GenerateTrayListInOrderThatTheyWillBecomeFree(IEnumerable<int> usedTrays)
        {
            var orderInList = 0;

            var trays = new List<Use>();
            foreach (var trayPosition in usedTrays)
            {
                orderInList++;
                // Each position keeps only the index of its latest occurrence, so used [3,1,3,2]
                // gives 1→2, 3→3 and 2→4, and the result order is 1, 3, 2.
                var row = trays.Find(u => u.Position == trayPosition);
                if (row == null)
                    trays.Add(new Use(trayPosition, orderInList));
                else
                    row.UsedWhenIndex = orderInList;
                
            }

            return trays.OrderBy(u => u.UsedWhenIndex).Select(u => u.Position);
        }

        /// <summary>
        /// Ignores which positions are used; it returns 1 up to the smaller of the two arguments,
        /// or an empty list when requiredTrayCount is zero or less.
        /// </summary>
        public static IReadOnlyList<int> AllocateFromTopPositions(int maxTrayPosition, int requiredTrayCount)
        {
            var freePositions = new List<int>();
            for (var trayPosition = 1; trayPosition <= maxTrayPosition; trayPosition++)
            {
                if (freePositions.Count >= requiredTrayCount)
                    return freePositions;
                freePositions.Add(trayPosition);
            }
            return freePositions;
        }


        private IReadOnlyList<int> FindDefaultPositionsWhenThereAreFreePositions(int requiredTrayCount)
        {
            var freeTrays = GetFreeShelves(_maxTrayPosition, _usedTrayPositions);

            var gaps = FindGaps(freeTrays);

            // Best fit: with free {2,3,5,6,7}, a request for 2 returns [2,3] and a request for 3
            // returns [5,6,7].
            foreach (var gap in gaps)
            {
                if (gap.Size >= requiredTrayCount)
                {
                    return Enumerable.Range(gap.StartPosition, requiredTrayCount).ToList();
                }
            }

            // No single gap is large enough, so the lowest free positions are taken even if they
            // are not contiguous; a request for 4 gives [2,3,5,6].
            var requiredPositions = new List<int>();
            foreach (var freeTray in freeTrays)
            {
                if (requiredPositions.Count >= requiredTrayCount)
                    return requiredPositions;

                requiredPositions.Add(freeTray);
            }

            return requiredPositions;
        }


        public IReadOnlyList<int> FindDefaultPositions(int requiredTrayCount)
        {
            if (requiredTrayCount <= NumberOfFreeTrayPositions)
                return FindDefaultPositionsWhenThereAreFreePositions(requiredTrayCount);
            
            var newPositions = new List<int>();
            newPositions.AddRange(GetFreeShelves(_maxTrayPosition, _usedTrayPositions));

            // Reused positions are appended after all free ones. If every distinct used position
            // still falls short of the count, the exception follows.
            foreach (var trayPosition in GenerateTrayListInOrderThatTheyWillBecomeFree(_usedTrayPositions))
            {
                newPositions.Add(trayPosition);
                if (newPositions.Count >= requiredTrayCount)
                    return newPositions;
            }

            throw new InvalidOperationException("Tray positioning is out of positions");
        }

        /// <summary>
        /// Throws InvalidOperationException when there are no free positions and no used positions
        /// at all.
        /// </summary>
        public int FindSingleDefaultPosition() => FindDefaultPositions(1)[0];

        private class Use
        {
            public int Position { get; }
            public int UsedWhenIndex { get; set; }

            public Use(int position, int usedWhenIndex)
            {
                Position = position;
                UsedWhenIndex = usedWhenIndex;
            }
        }
    }
}
