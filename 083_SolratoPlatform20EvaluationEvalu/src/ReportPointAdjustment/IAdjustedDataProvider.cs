using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    /// <summary>
    /// Not correctly named. Should probably be chartDataSet or similar...
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used to hide model from it's viewmodel.")]
    public interface IAdjustedDataProvider
    {
        /// <summary>
        /// Reports if there have been any changes since last request, including report point
        /// filters. Get-methods should track if updates have been requested since last get, and the
        /// method here should just be looking at that flag.
        /// </summary>
        bool AdjustmentsAllUpdatedSinceLastGet { get; }

        /// <summary>
        /// Reports if there have been any changes since last request, including report point
        /// filters. Get-methods should track if updates have been requested since last get, and the
        /// method here should just be looking at that flag.
        /// </summary>
        bool AdjustmentsFilteredUpdatedSinceLastGet { get; }

        /// <summary>
        /// Blank report points kept apart from the adjusted values.
        /// </summary>
        List<ReportPointModel> BlankReportPoints { get; }

        /// <summary>
        /// Unfiltered adjusted values; pair with AdjustmentsAllUpdatedSinceLastGet.
        /// </summary>
        List<ReportPointModel> AllAdjustedValues();

        /// <summary>
        /// Filtered adjusted values; pair with AdjustmentsFilteredUpdatedSinceLastGet.
        /// </summary>
        List<ReportPointModel> FilteredAdjustedValues();

        /// <summary>
        /// Whether the current adjustment is active.
        /// </summary>
        bool AdjustmentActive { get; }

        /// <summary>
        /// Whether any earlier adjustment step is active.
        /// </summary>
        bool AnyPreviousAdjustmentActive { get; }
    }
}
