using System;
using System.Windows.Controls;
using System.Windows;


namespace Mimera.GALSATIX.Chart.ChartNavigation
{
    /// <summary>
    /// A Tuple subtype used as a dictionary key that pairs an axis unit with a placement position.
    /// </summary>
    public class AxisKeyTuple<T1, T2> : Tuple<T1, T2>
    {
        private readonly T1 mAxisUnit;
        private readonly T2 mAxisPlacementPosition;

        internal AxisKeyTuple(T1 axisUnit, T2 axisPlacementPosition)
            : base(axisUnit, axisPlacementPosition)
        {
            this.mAxisUnit = axisUnit;
            this.mAxisPlacementPosition = axisPlacementPosition;
        }
        /// <summary>
        /// public property to get axis unit
        /// </summary>
        public T1 AxisUnit
        {
            get { return mAxisUnit; }
        }
        /// <summary>
        /// public property to get axis placement position
        /// </summary>
        public T2 AxisPlacementPosition
        {
            get { return mAxisPlacementPosition; }
        }

        /// <summary>
        /// XOR gives the same hash for swapped values, and zero when both hashes are equal; Equals
        /// remains the deciding test.
        /// </summary>
        public override int GetHashCode()
        {
            //using exclusive or operation as both 
            //axis units and placements are mutually 
            //exclusive
            return AxisUnit.GetHashCode() ^ AxisPlacementPosition.GetHashCode();
        }
        /// <summary>
        /// Override for Equals
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // An exact type match is required, so a plain Tuple holding the same values is not
            // equal.
            if (obj == null || GetType() != obj.GetType()) return false;
            return Equals((AxisKeyTuple<T1, T2>)obj);
        }
        /// <summary>
        /// Edge case : case in which only 
        /// 2 elements will be present i.e 
        /// One AxisUnit and One axis placement 
        /// position.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(AxisKeyTuple<T1, T2> other)
        {
            // Unlike the object overload, this overload throws on null instead of returning false.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }
            //logical and for  equal values
            //of axis unit and position
            if (other.AxisUnit.Equals(AxisUnit))
            {
                return other.AxisPlacementPosition.Equals(AxisPlacementPosition);
            }
            return false;
        }
    }
}
