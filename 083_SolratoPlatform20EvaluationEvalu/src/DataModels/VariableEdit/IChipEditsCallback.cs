/*
 * Finds or creates the chip spot edit entity for a run, flow cell, channel and curve, and signals
 * chip data changes.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    public interface IChipEditsCallback
    {
        ChipSpotEditEntityResult FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve);
        void UpdateAfterChipDataChange();
    }
}
