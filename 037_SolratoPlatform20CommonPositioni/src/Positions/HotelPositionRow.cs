namespace Solrato.Platform20.Common.Positioning.Positions
{
    using Comparer;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The definition of a row of hotel positions, if available
    /// </summary>
    public readonly struct HotelPositionRow : IEquatable<HotelPositionRow>
    {
        /// <summary>
        /// The hash is computed once in the constructor; this works because the positions are
        /// copied to an array nobody else can change.
        /// </summary>
        private const int HashBase = 777948237;

        private const int HashMultiplier = -1521134295;

        private readonly int _hashCode;

        public HotelPositionRow(IEnumerable<HotelPosition> positions)
        {
            // Copying the input keeps later changes to the caller's collection out of equality and
            // the cached hash.
            Positions = positions?.ToArray() ?? throw new ArgumentNullException(nameof(positions));
            _hashCode = CalculateHashCode(Positions);
        }

        /// <summary>
        /// Gets an immutable list of the hotel positions in the row.
        /// </summary>
        public IReadOnlyList<HotelPosition> Positions { get; }
        
        /// <summary>
        /// Gets an empty hotel position row.
        /// </summary>
        public static HotelPositionRow Empty { get; } = new HotelPositionRow(Enumerable.Empty<HotelPosition>());

        /// <summary>
        /// Gets the first position of the hotel row. Useful for getting the defining position for the row
        /// when other metadata is required.
        /// </summary>
        public HotelPosition DefiningPosition => Positions[0];
        
        /// <inheritdoc cref="IEquatable{HotelPositionRow}.Equals(HotelPositionRow)" />
        public override bool Equals(object obj)
        {
            // A default(HotelPositionRow) has null Positions, and comparing it throws.
            if (obj is HotelPositionRow)
            {
                var hotelRow = (HotelPositionRow)obj;
                return Equals(hotelRow);
            }

            return false;
        }
        
        /// <inheritdoc cref="IEquatable{HotelPositionRow}.Equals(HotelPositionRow)" />
        public bool Equals(HotelPositionRow other)
        {
            // Order matters: the same positions in a different order are not equal.
            return Positions.SequenceEqual(other.Positions);
        }
        
        /// <inheritdoc cref="object.GetHashCode()" />
        public override int GetHashCode()
        {
            return _hashCode;
        }

        private static int CalculateHashCode(IEnumerable<HotelPosition> positions)
        {
            int hash = HashBase;
            hash = positions.GetHashCodeForSequence(hash, HashMultiplier);
            return hash;
        }

        
        public static bool operator ==(HotelPositionRow left, HotelPositionRow right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(HotelPositionRow left, HotelPositionRow right)
        {
            return !(left == right);
        }
        
        public static HotelPositionRow FromSinglePosition(HotelPosition single)
        {
            return new HotelPositionRow(new[] {single});
        }
    }
}
