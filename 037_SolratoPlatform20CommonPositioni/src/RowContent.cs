/*
 * Immutable vial sequence with value equality: two rows are equal when their vials match in order.
 * The array is copied on construction and its hash computed once. A default instance has no array;
 * it acts as empty with hash 0, so it equals any empty row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;

namespace Solrato.Platform20.Common.Positioning
{
    public readonly struct RowContent : IEquatable<RowContent>
    {
        private static IReadOnlyList<PositioningVial> NoVials { get; } = new PositioningVial[0];

        private readonly PositioningVial[] _vials;
        private readonly int _hashCode;

        public RowContent(IEnumerable<PositioningVial> vials)
        {
            _vials = vials?.ToArray() ?? throw new ArgumentNullException(nameof(vials));

            _hashCode = CalculateHashCode(_vials);
        }

        /// <summary>
        /// The fallback covers default(RowContent), whose array is null.
        /// </summary>
        public IReadOnlyList<PositioningVial> Vials => _vials ?? NoVials;
        public int NumVials => _vials?.Length ?? 0;

        public override bool Equals(object obj) => obj is RowContent rowContent && Equals(rowContent);

        public bool Equals(RowContent other)
        {
            // Same array instances match at once; otherwise the cached hash and the count must
            // agree before vials are compared one by one.
            return
                other._vials == _vials ||
                other._hashCode == _hashCode &&
                other.NumVials == NumVials &&
                Vials.SequenceEqual(other.Vials);
        }

        public override int GetHashCode() => _hashCode;

        private static int CalculateHashCode(IReadOnlyList<PositioningVial> vials) =>
            vials is null || vials.Count == 0
                ? 0
                : CollectionHashCodes.GetHashCodeForSequence(vials, -966889441, -1314436291);

        public static bool operator ==(RowContent left, RowContent right) => left.Equals(right);
        public static bool operator !=(RowContent left, RowContent right) => !(left == right);
    }
}
