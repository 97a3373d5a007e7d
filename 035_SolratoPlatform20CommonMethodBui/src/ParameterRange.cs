/*
 * Models a bounded range typed as either integer or real. It is built from two numbers or parsed
 * from a three-token string such as "INT 0 100". ParameterType is set once by the constructor and
 * decides which pair of backing fields holds the bounds. The typed getters throw when read for the
 * other type. CurrentMin/MaxConfigurationValue pick the valid pair and widen it to double, and
 * ToString formats through them.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    /// <summary>
    /// Decides which pair of bound fields a ParameterRange uses.
    /// </summary>
    public enum ParameterType
    {
        Position, Real, Int
    }

    public class ParameterRange
    {
        /// <summary>
        /// Each instance sets only one pair of these fields; the other pair stays at its default of
        /// zero.
        /// </summary>
        private readonly int _minAsInt;
        private readonly int _maxAsInt;
        private readonly double _minReal;
        private readonly double _maxReal;
        /// <summary>
        /// Its bounds are negative and positive infinity, which the order check accepts because -∞
        /// &gt; +∞ is false.
        /// </summary>
        public static ParameterRange InfiniteRealRange { get; } = new ParameterRange(double.NegativeInfinity, double.PositiveInfinity);
        /// <summary>
        /// The first argument is a double, so this binds to the double constructor. The result has
        /// ParameterType Real with bounds double.MinValue and 2147483647, and MinAsInt and MaxAsInt
        /// throw on it.
        /// </summary>
        public static ParameterRange FullIntegerRange { get; } = new ParameterRange(double.MinValue,
                                                                                     int.MaxValue);

        /// <summary>
        /// Set once at construction; every bound getter below guards or branches on it.
        /// </summary>
        public ParameterType ParameterType { get; }

        /// <summary>
        /// Throws ArgumentException only when min exceeds max, so equal bounds such as (5, 5) pass.
        /// </summary>
        public ParameterRange(int min, int max)
        {
            if (min > max)
            {
                throw new ArgumentException("min must be greater than or equal to max");
            }

            ParameterType = ParameterType.Int;
            _minAsInt = min;
            _maxAsInt = max;
        }

        /// <summary>
        /// Applies the same ordering check as the int overload, but on doubles.
        /// </summary>
        public ParameterRange(double min, double max)
        {
            if (min > max)
            {
                throw new ArgumentException("min must be greater than or equal to max");
            }

            ParameterType = ParameterType.Real;
            _minReal = min;
            _maxReal = max;
        }

        public ParameterRange(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            // Splitting on one space keeps empty entries. For example, "INT  1 10" yields four
            // parts and fails the length check.
            var inputParts = input.Split(' ');
            // Built once so that every format failure quotes the whole original input.
            string inputErrorMessage = $"Input is not correctly formatted: \"{input}\"";

            // Validate: type, min and max value
            if (inputParts.Length != 3)
            {
                throw new ArgumentException(inputErrorMessage);
            }

            // Assign & validate type
            switch (inputParts[0])
            {
                // Type tokens are matched case-sensitively, so "real" falls through to the default
                // branch and throws.
                case "REAL":
                    ParameterType = ParameterType.Real;
                    // Invariant culture with NumberStyles.Float makes "0.5" parse the same under
                    // any locale, and also accepts exponents such as "1e3".
                    if (!double.TryParse(inputParts[1], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out _minReal))
                    {
                        throw new ArgumentException(inputErrorMessage);
                    }

                    if (!double.TryParse(inputParts[2], NumberStyles.Float, CultureInfo.InvariantCulture,
                        out _maxReal))
                    {
                        throw new ArgumentException(inputErrorMessage);
                    }

                    break;
                case "INT":
                    ParameterType = ParameterType.Int;
                    // NumberStyles.Integer allows only a sign and surrounding whitespace, so
                    // "1.0", "1,000" or a value outside the int range makes TryParse fail.
                    if (!int.TryParse(inputParts[1], NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out _minAsInt))
                    {
                        throw new ArgumentException(inputErrorMessage);
                    }

                    if (!int.TryParse(inputParts[2], NumberStyles.Integer,
                        CultureInfo.InvariantCulture, out _maxAsInt))
                    {
                        throw new ArgumentException(inputErrorMessage);
                    }

                    break;
                // A POS token is recognised but rejected with its own message instead of the
                // generic format error.
                case "POS":
                    throw new ArgumentException("Position is not a valid range");
                default:
                    throw new ArgumentException(inputErrorMessage);
            }
        }

        /// <summary>
        /// Gets lower bound of allowed range for port in integer given as if integer. 
        /// </summary>
        public int MinAsInt
        {
            get
            {
                // Stops a Real range from handing back its unused integer field, which would read
                // as zero.
                if (ParameterType != ParameterType.Int)
                {
                    throw new InvalidOperationException(
                        "This field can only be called when type is Int.");
                }

                return _minAsInt;
            }
        }

        /// <summary>
        /// Gets upper bound of allowed range for port in integer given as if integer. 
        /// </summary>
        public int MaxAsInt
        {
            get
            {
                if (ParameterType != ParameterType.Int)
                {
                    throw new InvalidOperationException(
                        "This field can only be called when type is Int.");
                }

                return _maxAsInt;
            }
        }

        /// <summary>
        /// Gets lower bound of allowed range for port in double given as if double.
        /// </summary>
        public double MinReal
        {
            get
            {
                // Stops an Int range from handing back its unused double field, which would read
                // as zero.
                if (ParameterType != ParameterType.Real)
                {
                    throw new InvalidOperationException(
                        "This field can only be called when type is Real.");
                }

                return _minReal;
            }
        }

        /// <summary>
        /// Gets upper bound of allowed range for port in double given as if double.
        /// </summary>
        public double MaxReal
        {
            get
            {
                if (ParameterType != ParameterType.Real)
                {
                    throw new InvalidOperationException(
                        "This field can only be called when type is Real.");
                }

                return _maxReal;
            }
        }

        /// <summary>
        /// Gets current lower bound of allowed range for port given as minimum value of configured type.
        /// </summary>
        public double CurrentMinConfigurationValue
        {
            get
            {
                // The getter chosen cannot throw, because its type was just checked. For example,
                // an Int range 1..10 yields 1.0.
                return ParameterType == ParameterType.Int ? MinAsInt : MinReal;
            }
        }

        /// <summary>
        /// Gets current upper bound of allowed range for port given as maximum value of configured type.
        /// </summary>
        public double CurrentMaxConfigurationValue
        {
            get
            {
                // Mirrors the minimum: it takes the typed getter that matches ParameterType and
                // widens the result to double.
                return ParameterType == ParameterType.Int ? MaxAsInt : MaxReal;
            }
        }

        public override string ToString()
        {
            // Invariant formatting keeps the decimal point fixed, so a Real range 0.5..2 prints
            // "[0.5, 2]" under any culture, and an Int range 1..10 prints "[1, 10]".
            return FormattableString.Invariant($"[{CurrentMinConfigurationValue}, {CurrentMaxConfigurationValue}]");
        }
    }
}
