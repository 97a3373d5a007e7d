using System;
using System.Globalization;

namespace Mimera.GALSATIX.Chart.ExceptionAndResources
{
    /// <summary>
    /// Base of the exceptions the chart throws for invalid axis values; callers catch this type.
    /// </summary>
    public class ChartControlException : Exception
    {
        public ChartControlException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Thrown when an axis minimum is above its maximum.
    /// </summary>
    public class InvalidMinMaxValueException : ChartControlException
    {
        public InvalidMinMaxValueException(PointMinMax minMax)
            : base(string.Format(CultureInfo.CurrentCulture, "The minimum value {0} is greater than the maximum value {1}.", minMax.MinimumValue, minMax.MaximumValue))
        {
        }
    }

    /// <summary>
    /// Thrown when a value cannot be shown on an axis of the given type.
    /// </summary>
    public class InvalidScaleValueException : ChartControlException
    {
        public InvalidScaleValueException(Type axisType, double value, string message)
            : base(string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2})", axisType.Name, message, value))
        {
        }
    }

    /// <summary>
    /// Thrown when the axes do not hold the same number of zoom levels.
    /// </summary>
    public class ZoomStackMismatchException : ChartControlException
    {
        public ZoomStackMismatchException(int oldZoomLevel, int currentZoomLevel)
            : base(string.Format(CultureInfo.CurrentCulture, "The axes have different zoom levels ({0} and {1}).", oldZoomLevel, currentZoomLevel))
        {
        }
    }
}
