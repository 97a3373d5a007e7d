/*
 * Holds where an injection draws from: either a hotel position or a named bottle, with Bottle.None
 * marking the hotel-position case. Equality, hashing and EqualsIgnoreTray compare both the hotel
 * position and the bottle. An implicit conversion lets a HotelPosition be passed wherever an
 * InjectPosition is expected.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Positioning.Positions {
    public enum Bottle {
        None,
        Water,
        Buffer,
        CustomReagent,
        NoViablePosition
    }

    [DataContract]
    public class InjectPosition {
        #region properties
        /// <summary>
        /// True for every bottle value other than None, including NoViablePosition.
        /// </summary>
        public bool IsBottle {
            get { return Bottle != Bottle.None; }
        }
        [DataMember]
        public HotelPosition HotelPosition { get; private set; }
        [DataMember]
        public Bottle Bottle { get; private set; }
        #endregion properties

        #region constructor
        /// <summary>
        /// HotelPosition stays null for bottle-based instances.
        /// </summary>
        public InjectPosition(Bottle bottle) {
            Bottle = bottle;
        }

        public InjectPosition(HotelPosition position) {
            HotelPosition = position;
            Bottle = Bottle.None;
        }
        #endregion constructor

        /// <summary>
        /// One shared instance is created once and returned on every access.
        /// </summary>
        public static InjectPosition NoViablePosition { get; } = new InjectPosition(Bottle.NoViablePosition);
        /// <summary>
        /// A null hotel position converts to null rather than to an instance wrapping null.
        /// </summary>
        public static implicit operator InjectPosition(HotelPosition position) => position == null ? null : new InjectPosition(position);
        public static bool operator ==(InjectPosition left, InjectPosition right) => Equals(left, right);
        public static bool operator !=(InjectPosition left, InjectPosition right) => !Equals(left, right);

        /// <summary>
        /// Checks if both positions points to the same rack #, ignoring the tray index.
        /// </summary>
        public bool EqualsIgnoreTray(InjectPosition other) {
            if (other == null) {
                return false;
            }
            // With no hotel position on this side, the other side must also lack one, and then
            // only the bottle values decide the result.
            if (HotelPosition == null) {
                if (other.HotelPosition != null) {
                    return false;
                }
                return Bottle == other.Bottle;
            }
            return HotelPosition.EqualsIgnoreTray(other.HotelPosition) && Bottle == other.Bottle;
        }

        protected bool Equals(InjectPosition other) {
            if (other == null) {
                return false;
            }

            // The hotel positions are compared through static object.Equals, so two null positions
            // are equal and a null position never equals a non-null one.
            return Equals(HotelPosition, other.HotelPosition) && Bottle == other.Bottle;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((InjectPosition)obj);
        }

        public override int GetHashCode() {
            unchecked {
                // The unchecked block lets the multiplication wrap instead of throwing on
                // overflow.
                return ((HotelPosition != null ? HotelPosition.GetHashCode() : 0) * 397) ^ (int)Bottle;
            }
        }

        public override string ToString() {
            // CustomReagent and NoViablePosition get display texts; any other bottle prints its
            // enum name, such as "Water".
            if (IsBottle) {
                switch (Bottle) {
                    case Bottle.CustomReagent :
                        return "Reagent Bottle";

                    case Bottle.NoViablePosition :
                        return "Not Positioned";

                    default:
                        return Bottle.ToString();
                }
            }
            return HotelPosition.ToString();
        }
    }
}
