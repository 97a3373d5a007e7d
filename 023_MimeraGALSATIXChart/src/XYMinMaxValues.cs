using System.Globalization;
using System.Linq;
using System.Windows;
using Mimera.GALSATIX.Chart.Data;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Captures Minimum and Maximum values for a given set of points.
    /// </summary>
	public struct XYMinMaxValues
	{
        #region Fields

        /// <summary>
        /// Maximum value of X used for scaling of the X axis.
        /// </summary>
        private double maximumXValue;

        /// <summary>
        /// Maximum value of Y used for scaling of the Y axis.
        /// </summary>
        private double maximumYValue;

        /// <summary>
        /// Minimum value of X used for scaling of the X axis.
        /// </summary>
        private double minimumXValue;

        /// <summary>
        /// Minimum value of Y used for scaling of the Y axis.
        /// </summary>
        private double minimumYValue;
        #endregion

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="XYMinMaxValues"/> struture with set
        /// of points.
        /// Computes the minimum and maximum for early access.
        /// </summary>
        /// <param name="points">Collection of points.</param>
        public XYMinMaxValues(ThreadSafeListCollection<Point> points)
        {
            // Start at the opposite extremes so the first valid point replaces all four values;
            // with no valid points minimum stays at MaxValue and maximum at MinValue.
            this.minimumXValue = double.MaxValue;
            this.minimumYValue = double.MaxValue;
            this.maximumXValue = double.MinValue;
            this.maximumYValue = double.MinValue;
            if (points == null || points.Count == 0)
            {
                return;
            }

            // A point is skipped if X or Y is NaN, so a NaN Y also leaves its X out of the range.
            foreach (var pt in points.Where(pt => !double.IsNaN(pt.X) && !double.IsNaN(pt.Y)))
            {
                this.minimumXValue = System.Math.Min(pt.X, this.minimumXValue);
                this.minimumYValue = System.Math.Min(pt.Y, this.minimumYValue);
                this.maximumXValue = System.Math.Max(pt.X, this.maximumXValue);
                this.maximumYValue = System.Math.Max(pt.Y, this.maximumYValue);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets MinimumXValue.
        /// Minimum value of X used for scaling of the X axis.
        /// </summary>
        public double MinimumXValue
        {
            get
            {
                return this.minimumXValue;
            }

            set
            {
                this.minimumXValue = value;
            }
        }

        /// <summary>
        /// Gets or sets MaximumXValue.
        /// Maximum value of X used for scaling of the X axis.
        /// </summary>
        public double MaximumXValue
        {
            get
            {
                return this.maximumXValue;
            }

            set
            {
                this.maximumXValue = value;
            }
        }

        /// <summary>
        /// Gets or sets MinimumYValue.
        /// Minimum value of Y used for scaling of the Y axis.
        /// </summary>
        public double MinimumYValue
        {
            get
            {
                return this.minimumYValue;
            }

            set
            {
                this.minimumYValue = value;
            }
        }

        /// <summary>
        /// Gets or sets MaximumYValue.
        /// Maximum value of Y used for scaling of the Y axis.
        /// </summary>
        public double MaximumYValue
        {
            get
            {
                return this.maximumYValue;
            }

            set
            {
                this.maximumYValue = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XYMinMaxValues"/> class. 
        /// Copy Constructor
        /// </summary>
        /// <param name="minMaxValuesForXYAxes">MinMax Values structure to be copies</param>
        public XYMinMaxValues(XYMinMaxValues minMaxValuesForXYAxes)
        {
            // Copying only the four fields gives the same result as plain struct copying.
            this.minimumXValue = minMaxValuesForXYAxes.MinimumXValue;
            this.maximumXValue = minMaxValuesForXYAxes.MaximumXValue;
            this.minimumYValue = minMaxValuesForXYAxes.MinimumYValue;
            this.maximumYValue = minMaxValuesForXYAxes.MaximumYValue;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Updates Minimum and Maximum values with the new point.
        /// </summary>
        /// <param name="pt">New Point to account in the levels.</param>
        /// <returns>Indication of whether the point was updated or not.</returns>
        public bool UpdateWithNewPoint(Point pt)
        {
            // Returns false only for a NaN point; a valid point inside the current range still
            // returns true.
            if (double.IsNaN(pt.X) ||
                   double.IsNaN(pt.Y))
            {
                return false;
            }

            if (pt.X < this.minimumXValue)
            {
                this.minimumXValue = pt.X;
            }

            if (pt.Y < this.minimumYValue)
            {
                this.minimumYValue = pt.Y;
            }

            if (pt.X > this.maximumXValue)
            {
                this.maximumXValue = pt.X;
            }

            if (pt.Y > this.maximumYValue)
            {
                this.maximumYValue = pt.Y;
            }

            return true;
        }

        /// <summary>
        /// Unique operator for the struture.
        /// </summary>
        /// <param name="left">Left hand side structure.</param>
        /// <param name="right">Right hand side structure.</param>
        /// <returns>Result of comparing structures.</returns>
        public static bool operator ==(XYMinMaxValues left, XYMinMaxValues right)
        {
            // Exact double comparison, so values that differ by rounding count as different.
            return left.minimumXValue == right.minimumXValue && left.maximumXValue == right.maximumXValue &&
                   left.minimumYValue == right.minimumYValue && left.maximumYValue == right.maximumYValue;
        }

        /// <summary>
        /// Unique operator for the struture.
        /// </summary>
        /// <param name="left">Left hand side structure.</param>
        /// <param name="right">Right hand side structure.</param>
        /// <returns>Result of comparing structures.</returns>
        public static bool operator !=(XYMinMaxValues left, XYMinMaxValues right)
        {
            return !(left == right);
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (!(obj is XYMinMaxValues))
            {
                return false;
            }

            XYMinMaxValues xyMinMax = (XYMinMaxValues)obj;
            return xyMinMax.minimumXValue == this.minimumXValue && xyMinMax.maximumXValue == this.maximumXValue &&
                   xyMinMax.minimumYValue == this.minimumYValue && xyMinMax.maximumYValue == this.maximumYValue;
        }

        /// <summary>
        /// Unique hash code implementation.
        /// </summary>
        /// <returns>A unique hash value.</returns>
        public override int GetHashCode()
        {
            // The casts truncate, so ranges that differ only in fractions share a hash; that keeps
            // it in line with Equals, and equal values always hash the same.
            return ((int)MinimumXValue ^ (int)MinimumYValue ^ (int)MaximumXValue ^ (int)MaximumYValue);
        }

        /// <summary>
        /// The to string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string ToString()
        {
            // Output uses the current culture, so the decimal separator changes with the user's
            // locale.
            return "Min_X: " + this.minimumXValue.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", Max_X: " + this.maximumXValue.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", Min_Y: " + this.minimumYValue.ToString(System.Globalization.CultureInfo.CurrentCulture) + ", Max_Y: " + this.maximumYValue.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }
        #endregion
    }
}
