/*
 * Supplies the evaluation's curve data models as a sequence that the provider has already sorted.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public interface IEvaluationSortedCurveProvider
    {
        IEnumerable<ICurveDataModel> SortedCurves { get; }
    }
}
