/*
 * Contract for chip edits keyed by run ID. It checks whether a flow channel of a flow cell is
 * enabled, returns the chip spot entity with its sensorgram type, and reads and stores the
 * reference subtraction mode for each run. EditsPerformed signals that edits have been made.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    public interface IChipEdits
    {
        bool IsChannelEnabled(Guid runId, FlowCellModel flowCell, FlowChannelType channel);
        (EvaluationPropertiesChipSpotEntity chipSpotEntity, SensorgramType sensorgramType) ChipSpotEntityAndOriginalValues(Guid runId, FlowCellModel flowCell, FlowChannelType channel);
        void EditsPerformed();
        ReferenceSubtractionMode GetReferenceSubtractionMode(Guid runId);
        void SetReferenceSubtractionMode(Guid runId, ReferenceSubtractionMode referenceSubtractionMode);
    }
}
