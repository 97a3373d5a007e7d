namespace Solrato.Platform20.Common.Positioning.Positions
{
    using System;

    /// <summary>
    /// Defines a rack position, consisting of the tray number and the rack number within that tray.
    /// </summary>
    public readonly struct RackPosition : IEquatable<RackPosition>
    {
        public RackPosition(int tray, int rack)
        {
            Tray = tray;
            Rack = rack;
        }


        /// <summary>
        /// Gets the tray number, being 0-based.
        /// </summary>
        public int Tray { get; }

        /// <summary>
        /// Gets the rack number, being 0-based.
        /// </summary>
        public int Rack { get; }
        
        
        /// <inheritdoc cref="IEquatable{RackPosition}.Equals(RackPosition)" />
        public override bool Equals(object obj)
        {
            if (obj is RackPosition)
            {
                var rackPosition = (RackPosition)obj;
                return Equals(rackPosition);
            }

            return false;
        }

        /// <inheritdoc cref="IEquatable{RackPosition}.Equals(RackPosition)" />
        public bool Equals(RackPosition other)
        {
            return Tray == other.Tray &&
                   Rack == other.Rack;
        }

        /// <inheritdoc cref="object.GetHashCode()" />
        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap instead of throwing on overflow.
            unchecked
            {
                var hashCode = -569825032;
                hashCode = (hashCode * -1521134295) + Tray.GetHashCode();
                hashCode = (hashCode * -1521134295) + Rack.GetHashCode();
                return hashCode;
            }
        }

        
        public static bool operator ==(RackPosition left, RackPosition right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(RackPosition left, RackPosition right)
        {
            return !(left == right);
        }


        /// <summary>
        /// Returns the rack position in a one-indexed form T{tray}R{rack} <em>(as opposed to the 0-indexed rack/tray objects)</em>.
        /// </summary>
        public override string ToString()
        {
            // Shown 1-based; tray 0 and rack 2 give "T1R3".
            return FormattableString.Invariant($"T{Tray + 1}R{Rack + 1}");
        }
    }
}
