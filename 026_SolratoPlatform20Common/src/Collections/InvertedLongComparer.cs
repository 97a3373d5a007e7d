using System.Collections.Generic;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// Comparer that puts the greatest values first
    /// </summary>
    public sealed class InvertedLongComparer : IComparer<long>
    {
        private InvertedLongComparer()
        {
        }

        /// <summary>
        /// Arguments are swapped so that, for example, 5 sorts before 3.
        /// </summary>
        public int Compare(long x, long y) => Comparer<long>.Default.Compare(y, x);
        /// <summary>
        /// The constructor is private, so this shared stateless instance is the only one.
        /// </summary>
        public static InvertedLongComparer Instance { get; } = new InvertedLongComparer();
    }
}
