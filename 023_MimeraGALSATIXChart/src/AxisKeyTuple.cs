using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    ///   An ordered list of two values.
    /// </summary>
    /// 
    /// <remarks>
    ///   <para>This class adds behavior, such as the GetHashCode method, to the generic <see cref="System.Tuple{T1, T2}"/>.</para>
    /// </remarks>
    /// 
    /// <typeparam name="T1">The type of the value in the first element of the tuple.</typeparam>
    /// <typeparam name="T2">The type of the value of the second element of the tuple.</typeparam>
    public class AxisKeyTuple<T1, T2> : Tuple<T1, T2>
    {
        /// <summary>
        /// The unit is kept in a field of its own as well as in Item1, so AxisUnit and Item1 always
        /// hold the same value for the lifetime of the key.
        /// </summary>
        private readonly T1 _mAxisUnit; // AxisType
        private readonly T2 _mAxisPlacementPosition; // PlacementPosition
        /// <summary>
        /// Initializes a new instance of the <see cref="AxisKeyTuple{T1, T2}"/> class.
        /// </summary>
        /// <param name="axisUnit">The unit.</param>
        /// <param name="axisPlacementPosition">The position.</param>
        internal AxisKeyTuple(T1 axisUnit, T2 axisPlacementPosition)
            : base(axisUnit, axisPlacementPosition)
        {
            // Both fields are set from the same arguments passed to the base, so equality and
            // hashing over these fields agree with the tuple items.
            this._mAxisUnit = axisUnit;
            this._mAxisPlacementPosition = axisPlacementPosition;
        }

        /// <summary>
        /// Gets the axisUnit.
        /// </summary>
        public T1 AxisUnit
        {
            get { return this._mAxisUnit; }
        }
        /// <summary>
        /// Gets the axisPlacementPosition.
        /// </summary>
        public T2 AxisPlacementPosition
        {
            get { return this._mAxisPlacementPosition; }
        }

        /// <summary>
        /// Returns a hash code for the current instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        ///
        public override int GetHashCode()
        {
            // XOR of the two hashes is symmetric, so swapping unit and position values of the same
            // type gives the same hash; Equals still tells such keys apart. A null unit or
            // position throws NullReferenceException here, so neither element may be null when the
            // key is used in a dictionary.
            return AxisUnit.GetHashCode() ^ AxisPlacementPosition.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>
        /// true if the specified System.Object is equal to the current System.Object; otherwise, false.
        /// </returns>
        ///
        public override bool Equals(object obj)
        {
            // Performing a class comparison since AxisKeyTuple class is not to be derived further.
            if (obj == null || GetType() != obj.GetType())
            {
                // Null and objects of any other runtime type, including a plain Tuple with equal
                // items, are never equal to this key.
                return false;
            }

            // The cast is safe because the runtime type was just checked, and it selects the typed
            // overload below rather than recursing into this method.
            return Equals((AxisKeyTuple<T1, T2>)obj);
        }

        /// <summary>
        /// Returns a value indicating whether the value of this instance is equal to the value of a
        /// different tuple instance.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>
        /// true if the two tuple instances are equal; otherwise, false.
        /// </returns>
        ///
        public bool Equals(AxisKeyTuple<T1, T2> other)
        {
            // Unlike the object overload, a null argument throws here instead of returning false,
            // so callers must check for null before calling this overload directly.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            // Element Equals is called on the other key's values, so a null AxisUnit or
            // AxisPlacementPosition in the other key throws NullReferenceException.
            return other.AxisUnit.Equals(this.AxisUnit) && other.AxisPlacementPosition.Equals(this.AxisPlacementPosition);
        }
    }
}
