/*
 * An adapter that exposes EvaluationData through IRunDataModelDataProvider, with each call
 * forwarded unchanged. The concentration unit goes through the evaluation's data edits, with the
 * run's original unit passed in.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public sealed class RunDataModelDataProvider : IRunDataModelDataProvider
    {
        private readonly EvaluationData _evaluationData; 
        public RunDataModelDataProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }
        public bool IsSingleRun()
        {
            return _evaluationData.IsSingleRun();
        }
        public int CumulativeStartCycleNumber(int runIndex)
        {
            return _evaluationData.CumulativeStartCycleNumber(runIndex);
        }
        public ConcentrationUnitDataModelType ConcentrationUnit(Guid runId, ConcentrationUnitDataModelType orginalValue)
        {
            return _evaluationData.DataEdits.ConcentrationUnit(runId, orginalValue);
        }
    }
}
