using System;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A unique identifier for inject rows.
    /// </summary>
    public readonly struct InjectRowIdentifier : IEquatable<InjectRowIdentifier>
    {
        /// <summary>
        /// Computed once in the constructor, so the default struct value has hash 0 without running
        /// CalculateHashCode.
        /// </summary>
        private int HashCode { get; }

        /// <summary>
        /// The identifier for the inject number.
        /// </summary>
        public int InjectNumber { get; }

        /// <summary>
        /// Returns the types of the row.
        /// </summary>
        public PositionRowType RowType { get; }

        /// <summary>
        /// Returns a default no inject row which identifier.
        /// </summary>
        public static InjectRowIdentifier NoInjectRow => new(PositionRowType.NoInjectRow, int.MinValue);

        /// <summary>
        /// Constructs a new instance of the struct.
        /// This sets the inject number automatically to 1.
        /// </summary>
        public InjectRowIdentifier(PositionRowType rowType) : this(rowType, 1)
        {
        }

        /// <summary>
        /// Constructs a new instance of the struct.
        /// </summary>
        public InjectRowIdentifier(PositionRowType rowType, int injectNumber)
        {
            InjectNumber = injectNumber;
            RowType = rowType;

            // Fields are immutable, so the cached hash always matches Equals.
            HashCode = CalculateHashCode(injectNumber, rowType);
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj) => obj is InjectRowIdentifier identifier && Equals(identifier);

        /// <inheritdoc/>
        public bool Equals(InjectRowIdentifier other) =>
            InjectNumber == other.InjectNumber && RowType == other.RowType;

        /// <inheritdoc/>
        public override int GetHashCode() => HashCode;

        /// <summary>
        /// Unchecked arithmetic lets the multiply-add wrap instead of throwing on overflow.
        /// </summary>
        static int CalculateHashCode(int injectNumber, PositionRowType rowType)
        {
            // This way we can return a constant here.
            if (injectNumber == 0 && rowType == PositionRowType.MethodSettingsRow)
            {
                // Inject 0 on MethodSettingsRow hashes to 0, the same as
                // default(InjectRowIdentifier) if PositionRowType's default is MethodSettingsRow,
                // keeping a default-constructed value consistent with an explicitly built one.
                return 0;
            }

            unchecked
            {
                var hashCode = 1650584720;
                hashCode = (hashCode * -1521134295) + injectNumber.GetHashCode();
                hashCode = (hashCode * -1521134295) + rowType.GetHashCode();
                return hashCode;
            }
        }

        /// <inheritdoc/>
        public override string ToString() =>
            this == NoInjectRow ? "<No Inject>" : FormattableString.Invariant($"{RowType} {InjectNumber}");

        /// <inheritdoc/>
        public static bool operator ==(InjectRowIdentifier left, InjectRowIdentifier right) => left.Equals(right);

        /// <inheritdoc/>
        public static bool operator !=(InjectRowIdentifier left, InjectRowIdentifier right) => !(left == right);

        /// <inheritdoc/>
        public static implicit operator InjectRowIdentifier(PositionRowType type) => new(type);
    }
}
