/*
 * Describes a step by its run id, its name and its step purpose.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IStepDataModel
    {
        Guid RunId { get; }
        String Name { get; }
        CycleDataModel.StepPurposeDataModelType Purpose { get; }
    }
}
