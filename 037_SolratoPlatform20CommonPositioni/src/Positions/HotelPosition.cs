/*
 * Identifies a place in the hotel by tray index, rack index and an optional vial row/column, where
 * a null vial stands for a bottle. Equality and hashing cover all three parts, while
 * EqualsIgnoreTray compares rack and vial only. GetRackPosition and a constructor taking a
 * RackPosition convert to and from rack-level addressing. Setters are private, so the public
 * constructors and data-contract deserialization are the only ways to set the values.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning.Positions {
    [DataContract] public class HotelPosition {
        [DataMember] public int TrayIndex { get; private set; }
        [DataMember] public int RackIndex { get; private set; }
        /// <summary>
        /// Position within rack, use null when position is a bottle
        /// </summary>
        [DataMember] public VialPosition Position { get; private set; }

        /// <summary>
        /// Leaves both indices at 0 and Position null.
        /// </summary>
        public HotelPosition() {
        }

        public HotelPosition(int trayIndex, int rackIndex, int row, int column)
            : this(trayIndex, rackIndex, new VialPosition(row, column)) {
        }

        public HotelPosition(RackPosition rackPosition, VialPosition position)
            : this(rackPosition.Tray, rackPosition.Rack, position) {
        }

        public HotelPosition(int trayIndex, int rackIndex, VialPosition position) {
            TrayIndex = trayIndex;
            RackIndex = rackIndex;
            Position = position;
        }

        /// <summary>
        /// Static object.Equals handles null on either side and otherwise calls the Equals(object)
        /// override, so two nulls compare equal and a single null compares unequal.
        /// </summary>
        public static bool operator ==(HotelPosition left, HotelPosition right) => Equals(left, right);
        public static bool operator !=(HotelPosition left, HotelPosition right) => !Equals(left, right);

        public RackPosition GetRackPosition() {
            return new RackPosition(TrayIndex, RackIndex);
        }

        /// <summary>
        /// Checks if both positions points to the same rack #, ignoring the tray index.
        /// </summary>
        public bool EqualsIgnoreTray(HotelPosition other) {
            // Position is compared with static object.Equals, so two bottle positions (both null)
            // on the same rack number match.
            if (other == null) {
                return false;
            }
            return RackIndex == other.RackIndex && Equals(Position, other.Position);
        }

        protected bool Equals(HotelPosition other) {
            if (other == null) {
                throw new ArgumentNullException("other");
            }

            return TrayIndex == other.TrayIndex && RackIndex == other.RackIndex && Equals(Position, other.Position);
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // The exact-type check makes an instance of a derived class unequal to a base instance
            // with the same indices.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((HotelPosition)obj);
        }

        /// <summary>
        /// Adding 1 to each index keeps index 0 from vanishing in the multiply step; for example,
        /// tray 0, rack 1 and a null position give 1, then (397 ^ 2) = 399, then 399 * 397 =
        /// 158403.
        /// </summary>
        public override int GetHashCode() {
            var result = TrayIndex + 1;
            result = (result * 397) ^ (RackIndex + 1);
            result = (result * 397) ^ (Position != null ? Position.GetHashCode() : 0);
            return result;
        }

        public override string ToString() {
            // Tray and rack are shown one-based and the vial uses VialPosition's letter-number
            // form, so tray 0, rack 2 at row 0, column 1 prints "T1R3B1"; a null position adds
            // nothing, giving "T1R3".
            return "T" + (TrayIndex + 1) + "R" + (RackIndex + 1) + Position;
        }
    }
}
