using System;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public static class DoubleExtensions
    {
        private const double _3 = 0.001;
        private const double _4 = 0.0001;
        private const double _5 = 0.00001;

        /// <summary>
        /// Compares two doubles with 3 digits of precision
        /// </summary>
        /// <param name="left">The left double.</param>
        /// <param name="right">The right double.</param>
        /// <returns>True if equal</returns>
        public static bool Equals3DigitPrecision(this double left, double right)
        {
            // The difference must be strictly below 0.001, so 1.0 and 1.001 are not equal. NaN on
            // either side always gives false.
            return (Math.Abs(left - right) < _3);
        }

        /// <summary>
        /// Compares two doubles with 4 digits of precision
        /// </summary>
        /// <param name="left">The left double.</param>
        /// <param name="right">The right double.</param>
        /// <returns>True if equal</returns>
        public static bool Equals4DigitPrecision(this double left, double right)
        {
            return (Math.Abs(left - right) < _4);
        }

        /// <summary>
        /// Compares two doubles with 5 digits of precision.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>True if equal</returns>
        public static bool Equals5DigitPrecision(this double left, double right)
        {
            return (Math.Abs(left - right) < _5);
        }

        /// <summary>
        /// Compares two doubles with 5 significant digits of precision.
        /// </summary>
        /// <param name="left">The left double.</param>
        /// <param name="right">The right double.</param>
        /// <returns>True if equal</returns>
        public static bool Equals5SignificantDigitPrecision(this double left, double right)
        {
            return CompareToSignificantDigits(left, right, 5);
        }

        /// <summary>
        /// Scales both numbers so the larger one has the given number of digits before the point,
        /// then allows a difference of one unit after rounding. Example with 5 digits: 12345.6 and
        /// 12346.4 scale by 1 and round to 12346 and 12346, so they are equal.
        /// </summary>
        private static bool CompareToSignificantDigits(double numA, double numB, int digits)
        {
            // Zero against non-zero is never equal, however small the non-zero value is.
            if ((numA == 0.0) && (numB != 0.0))
            {
                return false;
            }

            if ((numB == 0.0) && (numA != 0.0))
            {
                return false;
            }

            if (double.IsInfinity(numA) || double.IsInfinity(numB) || double.IsNaN(numA) || double.IsNaN(numB))
            {
                return false;
            }
            if ((numA == 0.0) && (numB == 0.0))
            {
                return true;
            }

            // Ceiling of log10 gives the digit count of the integer part. For 123.4 this is 3, so
            // with 5 digits the exponent is 2 and the power is 100.
            double log10numA = Math.Ceiling(Math.Log10(Math.Abs(numA)));
            int expNumA = digits - Convert.ToInt32(log10numA);
            double powerNumA = Math.Pow(10.0, expNumA);

            double log10numB = Math.Ceiling(Math.Log10(Math.Abs(numB)));
            int expNumB = digits - Convert.ToInt32(log10numB);
            double powerNumB = Math.Pow(10.0, expNumB);

            double power = 0;

            // The smaller power belongs to the larger magnitude, so the coarser scale of the two
            // numbers is used.
            if (powerNumA <= powerNumB)
            {
                power = powerNumA;
            }
            else
            {
                power = powerNumB;
            }

            //number of significant digits
            double roundNumA = Math.Round(power * numA);
            double roundNumB = Math.Round(power * numB);
            if (Math.Abs(roundNumA - roundNumB) > 1.0)
            {
                return false;
            }

            return true;
        }
    }    
}
