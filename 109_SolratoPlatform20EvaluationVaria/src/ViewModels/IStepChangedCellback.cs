/*
 * Tells a listener that the step for the run with the given id has changed.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    internal interface IStepChangedCellback
    {
        void StepChanged(Guid runId, IStepDataModel step);
    }
}
