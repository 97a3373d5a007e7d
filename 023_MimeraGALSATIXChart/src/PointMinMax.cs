using System;
using System.Globalization;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Single Point Min Max Data type
    /// </summary>
    [Serializable]
    public struct PointMinMax
    {
        #region Fields
        /// <summary>
        /// Maximum Value
        /// </summary>
        private double maximumValue;
        #endregion

        #region Statics
        /// <summary>
        /// Minimum Value
        /// </summary>
        private double minimumValue;
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="minValue">minimum value</param>
        /// <param name="maxValue">maximum value</param>
        public PointMinMax(double minValue, double maxValue)
        {
            // The values are stored as given, so the minimum may exceed the maximum.
            minimumValue = minValue;
            maximumValue = maxValue;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="minMax">original refrence</param>
        public PointMinMax(PointMinMax minMax)
        {
            minimumValue = minMax.minimumValue;
            maximumValue = minMax.maximumValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or Sets minimum value
        /// </summary>
        public double MinimumValue
        {
            get { return minimumValue; }
            set { minimumValue = value; }
        }

        /// <summary>
        /// Gets or sets maximum value
        /// </summary>
        public double MaximumValue
        {
            get { return maximumValue; }
            set { maximumValue = value; }
        }
        #endregion //Properties

        #region Methods

        /// <summary>
        /// Overloads == operator
        /// </summary>
        /// <param name="left">left value</param>
        /// <param name="right">right value</param>
        /// <returns>TRUE or FALSE</returns>
        public static bool operator ==(PointMinMax left, PointMinMax right)
        {
            // Exact floating-point comparison: two NaN bounds never compare equal, so a range
            // holding NaN is never equal, even to itself.
            return left.minimumValue == right.minimumValue && left.maximumValue == right.maximumValue;
        }

        /// <summary>
        /// Overloads != operator
        /// </summary>
        /// <param name="left">left value</param>
        /// <param name="right">right value</param>
        /// <returns>TRUE or FALSE</returns>
        public static bool operator !=(PointMinMax left, PointMinMax right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Method for overriding Equality check
        /// </summary>
        /// <param name="obj">object to be compared</param>
        /// <returns>object comparison result</returns>
        public override bool Equals(object obj)
        {
            if (!(obj is PointMinMax)) {
                return false;
            } else {
                PointMinMax pointMinMax = (PointMinMax)obj;
                return pointMinMax.minimumValue == minimumValue && pointMinMax.maximumValue == maximumValue;
            }
        }

        /// <summary>
        /// Method to override comparison
        /// </summary>
        /// <returns>object comparison result</returns>
        public override int GetHashCode()
        {
            // Each bound is truncated to int before the XOR, so nearby ranges collide: (1.2, 5.9)
            // and (1.7, 5.1) both hash as 1 ^ 5 = 4. Equal ranges still hash alike, so dictionary
            // use is consistent.
            return (int)MinimumValue ^ (int)MaximumValue;
        }

        /// <summary>
        /// Overloads to string method
        /// </summary>
        /// <returns>FxCop false warning supression</returns>
        public override string ToString()
        {
            // Formatted with the current culture, so the decimal separator depends on the machine
            // and the text should not be parsed back elsewhere.
            return "Min: " + minimumValue.ToString(CultureInfo.CurrentCulture) + ", Max: " + maximumValue.ToString(CultureInfo.CurrentCulture);
        }
        #endregion //Methods
    }
}
