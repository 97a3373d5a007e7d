/*
 * Folds a sequence into one order-sensitive hash: starting from the seed, each element applies
 * hash * multiplier + element hash, and an empty sequence returns the seed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Comparer
{
    public static class CollectionHashCodes
    {
        public static int GetHashCodeForSequence<T>(this IEnumerable<T> sequence, int hashcode, int multiplier)
        {
            return GetHashCodeForSequence(sequence, hashcode, multiplier, EqualityComparer<T>.Default);
        }

        public static int GetHashCodeForSequence<T>(this IEnumerable<T> sequence, int hashcode,
            int multiplier, IEqualityComparer<T> comparer)
        {
            // Example: seed 17, multiplier 31 and element hashes 1 then 2 give (17*31+1)*31+2 =
            // 16370.
            return sequence.Aggregate(hashcode, (hash, e) => hash * multiplier + comparer.GetHashCode(e));
        }
    }
}
