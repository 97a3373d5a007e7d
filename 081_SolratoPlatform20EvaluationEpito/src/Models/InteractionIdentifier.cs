/*
 * Identifies an ordered pair of antibodies and serves as a dictionary key; the pair (A, B) and its
 * Reversed pair (B, A) are different keys. The hash is computed once in the constructor and reused
 * by GetHashCode and Equals.
 */
using System;
using System.Collections.Generic;

using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public struct InteractionIdentifier : IEquatable<InteractionIdentifier>
    {
        public InteractionIdentifier(AntibodyIdentifier first, AntibodyIdentifier second)
        {
            First = first;
            Second = second;
            HashCode = CalculateHashCode(first, second);
        }

        public AntibodyIdentifier First { get; }

        public AntibodyIdentifier Second { get; }

        /// <summary>
        /// Cached so that GetHashCode does no work per dictionary lookup.
        /// </summary>
        private int HashCode { get; }

        public InteractionIdentifier Reversed => new InteractionIdentifier(Second, First);

        public override bool Equals(object obj)
        {
            return obj is InteractionIdentifier && Equals((InteractionIdentifier)obj);
        }

        public bool Equals(InteractionIdentifier other)
        {
            // Different cached hashes mean the pairs differ, so the field comparisons run only
            // when the hashes agree.
            if (HashCode == other.HashCode)
            {
                if (First.Equals(other.First))
                {
                    return Second.Equals(other.Second);
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            return HashCode;
        }

        private static int CalculateHashCode(AntibodyIdentifier first, AntibodyIdentifier second)
        {
            // Combines the two hashes with multiply-and-add, so swapping first and second usually
            // changes the result; the first product is wrapped in unchecked because multiplying
            // those constants overflows int, which is a compile-time error otherwise.
            return (unchecked(-1305200686 * -1521134295) + EqualityComparer<AntibodyIdentifier>.Default.GetHashCode(first)) * -1521134295 + EqualityComparer<AntibodyIdentifier>.Default.GetHashCode(second);
        }

        public static bool operator ==(InteractionIdentifier identifier1, InteractionIdentifier identifier2)
        {
            return identifier1.Equals(identifier2);
        }

        public static bool operator !=(InteractionIdentifier identifier1, InteractionIdentifier identifier2)
        {
            return !(identifier1 == identifier2);
        }

        public override string ToString()
        {
            return Formatter.Invariant($"First: {First}, Second: {Second}");
        }
    }
}
