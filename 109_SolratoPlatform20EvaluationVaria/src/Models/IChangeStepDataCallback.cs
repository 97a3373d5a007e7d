/*
 * Lets a caller read and change the purpose and name of an editable step, and list the purposes it
 * may choose from. Each getter and setter takes the step as an argument, so the implementer
 * decides where these values are kept.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public interface IChangeStepDataCallback
    {
        IReadOnlyCollection<StepPurposeDataModelType> AvailableStepPurposes();
        StepPurposeDataModelType Purpose(EditableStepDataModel stepModel);
        void SetPurpose(EditableStepDataModel stepModel, StepPurposeDataModelType newPurpose);
        string Name(EditableStepDataModel stepModel);
        void SetName(EditableStepDataModel stepModel, string value);
    }
}
