/*
 * Exposes the original concentration units per run and injection type directly from the wrapped
 * EvaluationData. Each read goes to that object's property, so later changes to it show through
 * and nothing is cached.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
    public class RunInjectionTypeOriginalConcentrationUnitProvider : IRunInjectionTypeOriginalConcentrationUnitProvider
    {
        private readonly EvaluationData _evaluationData;

        public RunInjectionTypeOriginalConcentrationUnitProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public IEnumerable<RunInjectionTypeConcentrationUnit> RunInjectionTypeOriginalConcentrationUnits =>
            _evaluationData.RunInjectionTypeOriginalConcentrationUnits;
    }
}
