using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    ///   The step data model contains data regarding a step for use in the mdl.
    /// </summary>
    public class StepDataModel : IStepDataModel
    {
        /// <param name="runId"> The run id of the step </param>
        /// <param name="name"> The name of the step </param>
        /// <param name="purpose"> The purpose of the step </param>
        public StepDataModel(Guid runId, string name, CycleDataModel.StepPurposeDataModelType purpose)
        {
            // No argument is checked here. Name may be null and RunId may be empty.
            RunId = runId;
            Name = name;
            Purpose = purpose;
        }

        /// <inheritdoc />
        public Guid RunId { get; private set; }

        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public CycleDataModel.StepPurposeDataModelType Purpose { get; private set; }
    }
}
