/*
 * Three ways to choose the Y offset subtracted from a curve: none, its starting value, or its
 * value at a fixed X. Each class gives the same calculation for a CurveValuesModel and for an
 * IAutoScaleSource. Each also defines value equality, so two instances compare equal when they
 * align the same way.
 */
using System;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    internal class NoAlignment : ICurveAlignment
    {
        public double YOffset(CurveValuesModel data)
        {
            return 0;
        }

        public double YOffset(IAutoScaleSource data)
        {
            return 0;
        }

        /// <summary>
        /// Any two NoAlignment instances are equal, and GetHashCode returns the constant 0 to
        /// match.
        /// </summary>
        protected bool Equals(NoAlignment other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((NoAlignment) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return 0;
            }
        }
    }

    internal class StartAtZeroAlignment : ICurveAlignment
    {
        /// <summary>
        /// Subtracting the first Y makes the curve start at zero.
        /// </summary>
        public double YOffset(CurveValuesModel data)
        {
            return data.YOffset;
        }

        public double YOffset(IAutoScaleSource data)
        {
            return data.YAtStart;
        }

        protected bool Equals(StartAtZeroAlignment other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((StartAtZeroAlignment) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return 0;
            }
        }
    }

    internal class XValueAlignment : ICurveAlignment
    {
        private readonly double _xValue;

        internal XValueAlignment(double xValue)
        {
            _xValue = xValue;
        }

        /// <summary>
        /// Interpolated Y at the fixed X; when that is NaN, the offset falls back to the first Y
        /// value.
        /// </summary>
        public double YOffset(CurveValuesModel data)
        {
            var y = data.YValueAt(_xValue);

            if (Double.IsNaN(y))
            {
                return data.YOffset;
            }
            return y;
        }

        /// <summary>
        /// Unlike the overload above, a NaN from YValueAt is returned as is.
        /// </summary>
        public double YOffset(IAutoScaleSource data)
        {
            return data.YValueAt(_xValue);
        }


        /// <summary>
        /// Equal when the X values are equal, and the hash comes from the same double, which keeps
        /// the two consistent.
        /// </summary>
        protected bool Equals(XValueAlignment other)
        {
            return _xValue.Equals(other._xValue);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((XValueAlignment) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return _xValue.GetHashCode();
            }
        }
    }
}
