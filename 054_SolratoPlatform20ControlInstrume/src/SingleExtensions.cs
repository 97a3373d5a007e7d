using System;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Same tolerances as DoubleExtensions. The float difference is widened to double before the
    /// comparison.
    /// </summary>
    public static class SingleExtensions
    {
        private const double _3 = 0.001;
        private const double _4 = 0.0001;
        private const double _5 = 0.00001;

        /// <summary>
        /// Compares two floats with 3 digits of precision
        /// </summary>
        /// <param name="left">The left float.</param>
        /// <param name="right">The right float.</param>
        /// <returns>True if equal</returns>
        public static bool Equals3DigitPrecision(this float left, float right)
        {
            return (Math.Abs(left - right) < _3);
        }

        /// <summary>
        /// Compares two floats with 4 digits of precision
        /// </summary>
        /// <param name="left">The left float.</param>
        /// <param name="right">The right float.</param>
        /// <returns>True if equal</returns>
        public static bool Equals4DigitPrecision(this float left, float right)
        {
            return (Math.Abs(left - right) < _4);
        }

        /// <summary>
        /// Compares two floats with 5 digits of precision.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>True if equal</returns>
        public static bool Equals5DigitPrecision(this float left, float right)
        {
            return (Math.Abs(left - right) < _5);
        }
    }
}
