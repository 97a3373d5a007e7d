/*
 * Keeps the most recent sizes, newest first, up to the count given to the constructor. A caller
 * can then ask whether a new size differs enough from every one of them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class LatestSizes
    {
        private LinkedList<Size> Sizes { get; }
        public int Remembered { get; }

        public LatestSizes(int remembered)
        {
            Sizes = new LinkedList<Size>();
            Remembered = remembered;
        }

        /// <summary>
        /// Returns true only when every stored size is more than minDifference away, and also
        /// returns true when nothing is stored yet.
        /// </summary>
        public bool HasDifferenceAgainstAll(Size size, double minDifference)
        {
            return Sizes.All(oldSize => GetDifference(oldSize, size) > minDifference);
        }

        public void AddSize(Size size)
        {
            // The newest size goes first, and the oldest is dropped once the count exceeds
            // Remembered.
            Sizes.AddFirst(size);
            if (Sizes.Count > Remembered)
                Sizes.RemoveLast();
        }

        public Size LastSize
        {
            get { return Sizes.Count > 0 ? Sizes.First.Value : Size.Empty; }
        }

        private double GetDifference(Size a, Size b)
        {
            var dx = a.Width - b.Width;
            var dy = a.Height - b.Height;
            // The difference is the larger of the width and height gaps, so 100x50 against 103x58
            // gives 8.
            return System.Math.Max(System.Math.Abs(dx), System.Math.Abs(dy));
        }
    }
}
