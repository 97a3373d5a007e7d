/*
 * Binds one step's purpose cell to the shared step editor. Both the selected value and the list of
 * choices come from the callback, and a new selection is passed back to it, so Step itself is not
 * changed here.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class StepPurposeCellModel
    {
        private readonly IChangeStepDataCallback _stepEditModel;
        public EditableStepDataModel Step { get; }
        public Guid RunId { get; }
        public StepPurposeCellModel(IChangeStepDataCallback stepEditModel, EditableStepDataModel step, Guid runId)
        {
            _stepEditModel = stepEditModel;
            Step = step;
            RunId = runId;
        }

        public IReadOnlyCollection<StepPurposeDataModelType> AvailableStepPurposes => _stepEditModel.AvailableStepPurposes();

        public StepPurposeDataModelType StepPurpose
        {
            get => _stepEditModel.Purpose(Step);
            set => _stepEditModel.SetPurpose(Step, value);
        }
    }
}
