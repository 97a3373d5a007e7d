/*
 * Curve kind: General (0) or Sensorgram (1).
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
    /// <summary>
    /// Silences the named naming rule for this enum.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum CurveType
    {
        General,
        Sensorgram
    }
}
