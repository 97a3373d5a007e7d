using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    /// <summary>
    /// Representation of marker usage state values. Used to describe availabilty and visibility
    /// states in display.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "States, rather than flags.")]
    public enum MarkerDefinitionUsageState
    {
        /// <summary>
        /// All selected curves are assigned to the marker.
        /// </summary>
        AllSelectedCurvesHasThisMarker,

        /// <summary>
        /// None of the selected curves are assigned to the marker.
        /// </summary>
        NoSelectedCurveHasThisMarker,

        /// <summary>
        /// Some (but not all) of the selected curves are assigned to the marker.
        /// </summary>
        SomeSelectedCurvesHasThisMarker
    }
}
