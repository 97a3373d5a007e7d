/*
 * Chart drawing style: Line (0) or Scatter (1).
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
    /// <summary>
    /// Silences the named naming rule for this enum.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum ChartType
    {
        Line,
        Scatter
    }
}
