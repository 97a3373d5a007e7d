/*
 * Exposes included curves as ICurveDataModel items for report point adjustment. The property has
 * the same signature as IEvaluationCurveProvider.IncludedCurves, so one class can implement both
 * interfaces with a single property.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    /// <summary>
    /// Provides curve data for ReportPointAdjsutment.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by client viewmodel to hide implementaton.")]
    public interface IReportPointAdjustmentCurveProvider
    {
        IEnumerable<ICurveDataModel> IncludedCurves { get; }
    }
}
