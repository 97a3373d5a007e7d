/*
 * Provides value equality and hashing over sequences: lists are compared element by element, and
 * element hashes are folded into one int.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Common.Positioning
{
  internal static class EqualityComparisons
  {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equals<T>(List<T> a, List<T> b)
    {
      return Equals(a, b, EqualityComparer<T>.Default);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool Equals<T>(List<T> a, List<T> b, IEqualityComparer<T> comparer)
    {
      // Lists of different length are unequal without comparing any elements. A null list throws
      // on Count.
      if (a.Count != b.Count)
      {
        return false;
      }

      for (var i = 0; i < a.Count; i++)
      {
        if (!comparer.Equals(a[i], b[i]))
        {
          return false;
        }
      }

      return true;
    }

    public static int AppendToHashCode<T>(this IEnumerable<T> values, int initial, int multiplier)
    {
      return AppendToHashCode(values, initial, multiplier, EqualityComparer<T>.Default);
    }

    public static int AppendToHashCode<T>(this IEnumerable<T> values, int initial, int multiplier,
      IEqualityComparer<T> comparer)
    {
      // Each step computes hash * multiplier + element hash. For initial 17, multiplier 31 and
      // element hashes 1 and 2, the result is (17*31+1)*31+2 = 16370.
      return values.Aggregate(initial, (hash, value) => hash * multiplier + comparer.GetHashCode(value));
    }
  }
}
