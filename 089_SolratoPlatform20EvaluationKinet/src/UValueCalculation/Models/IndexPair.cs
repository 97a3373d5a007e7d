/*
 * Holds an immutable pair of integer indices with value-based equality and a matching hash code.
 */
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models
{
    class IndexPair
    {
        public int Index1 { get; }
        public int Index2 { get; }

        public IndexPair(int index1, int index2)
        {
            Index1 = index1;
            Index2 = index2;
        }

        public override bool Equals(Object obj)
        {
            var that = obj as IndexPair;
            return that != null && Equals(that);
        }

        public bool Equals(IndexPair other)
        {
            // The two-argument Equals here is the static object.Equals, which compares the boxed
            // ints by value.
            return Equals(Index1, other.Index1) && Equals(Index2, other.Index2);
        }

        public override int GetHashCode()
        {
            // For (2, 5): 2 × 397 = 794, and 794 XOR 5 = 799.
            return (Index1 * 397) ^ Index2;
        }
    }
}
