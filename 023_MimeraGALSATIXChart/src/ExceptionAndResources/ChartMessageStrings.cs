/*
 * Fixed English messages for the axis exceptions. Both getters return constant text and never read
 * Culture.
 */
using System.Globalization;

namespace Mimera.GALSATIX.Chart.ExceptionAndResources
{
    /// <summary>
    /// Messages of the axis exceptions.
    /// </summary>
    internal static class ChartMessageStrings
    {
        /// <summary>
        /// Settable, but neither getter reads it, so changing it does not change the text.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static string INVALID_LOG_VALUE
        {
            get { return "A log axis can only show values greater than zero."; }
        }

        internal static string INVALID_SCALE_VALUE
        {
            get { return "The value is outside the range the axis can show."; }
        }
    }
}
