/*
 * Exposes the curves counted as included, as read-only ICurveDataModel items, so callers read
 * curve data without depending on the providing class.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by ViewModelFactory")]
    public interface IEvaluationCurveProvider
    {
        IEnumerable<ICurveDataModel> IncludedCurves { get; }
    }
}
