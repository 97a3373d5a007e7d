/*
 * Resolves the concentration unit for one run and injection type. It first finds the unit
 * originally recorded for that pair, then passes it with the run id to the data edits, whose
 * answer is returned.
 */
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public sealed class ConcentrationUnitProvider : IConcentrationUnitProvider
    {
        private readonly EvaluationData _evaluationData;

        public ConcentrationUnitProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public ConcentrationUnitDataModelType GetConcentrationUnit(Guid runId, InjectionDataModelType injectionType)
        {
            var originalConcentrationUnit = _evaluationData.RunInjectionTypeOriginalConcentrationUnits
                .FirstOrDefault(u => Equals(u.RunId, runId) && Equals(u.InjectionType, injectionType))
                .ConcentrationUnit;

            return _evaluationData.DataEdits.ConcentrationUnit(runId, originalConcentrationUnit);
        }
    }
}
