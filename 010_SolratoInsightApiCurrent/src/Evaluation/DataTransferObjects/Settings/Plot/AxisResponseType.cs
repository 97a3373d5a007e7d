/*
 * Response quantity shown on a plot axis, from RelativeResponse (0) through Lrsd (5).
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
    /// <summary>
    /// Silences the named naming rule for this enum.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum AxisResponseType
    {
        RelativeResponse,
        AbsoluteResponse,
        AdjustedResponse,
        Slope,
        Sd,
        Lrsd,
    }
}
