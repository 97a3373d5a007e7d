/*
 * Binds one step's name cell to the shared step editor, so reads and writes go to the pending edit
 * held by the callback rather than to Step itself.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class StepNameCellModel
    {
        private readonly IChangeStepDataCallback _stepEditModel;

        public EditableStepDataModel Step { get; private set; }
        public Guid RunId { get; set; }

        public StepNameCellModel(IChangeStepDataCallback stepEditModel, EditableStepDataModel step, Guid runId)
        {
            Step = step;
            RunId = runId;
            _stepEditModel = stepEditModel;
        }

        public string StepName
        {
            get => _stepEditModel.Name(Step);
            set => _stepEditModel.SetName(Step, value);
        }
    }
}
