/*
 * Answers whether any included curve carries a given injection. The curves are read through a
 * delegate, so the same check works for evaluation data and for a curve provider. The delegate
 * reads IncludedCurves again on every call, so the answer follows later changes to the source
 * rather than a snapshot taken at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public sealed class AvailableInjectionsProvider : IAvailableInjectionsProvider
    {
        // Allow using this class for both data models and reference data
        private delegate IEnumerable<ICurveDataModel> IncludedCurvesProvider();

        private readonly IncludedCurvesProvider _includedCurvesProvider;

        public AvailableInjectionsProvider(EvaluationData evaluationData)
        {
            _includedCurvesProvider = () => evaluationData.IncludedCurves;
        }

        public AvailableInjectionsProvider(IEvaluationCurveProvider evaluationCurveProvider)
        {
            _includedCurvesProvider = () => evaluationCurveProvider.IncludedCurves;
        }

        public bool IsInjectionAvailable(InjectionTypeAndIndexModel injectionTypeAndIndexModel)
        {
            // Flattens every curve's injections and stops at the first match; static Equals
            // compares through the model's Equals and treats two nulls as equal.
            return _includedCurvesProvider()
                .SelectMany(c => c.InjectionModels)
                .Any(i => Equals(i.InjectionTypeAndIndexModel, injectionTypeAndIndexModel));
        }
    }
}
