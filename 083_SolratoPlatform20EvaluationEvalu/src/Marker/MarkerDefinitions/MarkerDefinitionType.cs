using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions
{
    /// <summary>
    /// Curve markers only tag curves; the two exclude kinds differ in scope, global covers every
    /// occurrence, local one run.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "DDD pattern naming conventions prevail.")]
    public enum MarkerDefinitionType
    {
        /// <summary>
        /// Within a run, the marker shows a single curve.
        /// </summary>
        CurveMarker,

        /// <summary>
        /// Within a run, the marker shows a group of curves
        /// </summary>
        CurveGroupMarker,

        /// <summary>
        /// Every occcurrence of a given curve is excluded from all evaluations.
        /// </summary>
        ExcludeCurveGlobal,

        /// <summary>
        /// Within a run, a given curve is excluded from all evaluations.
        /// </summary>
        ExcludeCurveLocal,
    }
}
