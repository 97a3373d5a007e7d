/*
 * Identifies a step by run id, step purpose, step name and flow cell type, so it can serve as a
 * dictionary key. All four fields are readonly, and the hash is computed once from them in the
 * same order that Equals compares them.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public class StepKey
    {

        private readonly Guid _runId;
        private readonly StepPurposeDataModelType _stepPurpose;
        private readonly string _stepName;
        private readonly FlowCellType _flowCellType;

        private readonly int _hashCode;

        public StepKey(Guid runId,
            StepPurposeDataModelType stepPurpose,
            string stepName,
            FlowCellType flowCellType)
        {
            _runId = runId;
            _stepPurpose = stepPurpose;
            _stepName = stepName;
            _flowCellType = flowCellType;

            _hashCode = 622478293;
            // The default comparers give a null step name hash 0, so a null name is allowed.
            _hashCode = (_hashCode * -1521134295) + EqualityComparer<Guid>.Default.GetHashCode(_runId);
            _hashCode = (_hashCode * -1521134295) + _stepPurpose.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_stepName);
            _hashCode = (_hashCode * -1521134295) + _flowCellType.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // The step name is compared ordinally, so names that differ only in case are different
            // keys, and two null names are equal.
            return
                obj is StepKey o &&
                _runId == o._runId &&
                _stepPurpose == o._stepPurpose &&
                string.Equals(_stepName, o._stepName, StringComparison.Ordinal) &&
                _flowCellType == o._flowCellType;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
