/*
 * Adapts EvaluationData to IChipEditsCallback by forwarding both callback methods to it unchanged.
 * The methods are explicit interface implementations, so they can be called only through an
 * IChipEditsCallback reference, not on the class itself.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;

    /// <summary>
    /// Entry point for calls from ChipEdit to EvaluationData.
    /// </summary>
    public sealed class ChipEditsCallbackHandler : IChipEditsCallback
    {
        private readonly EvaluationData _evaluationData;
        public ChipEditsCallbackHandler(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        ChipSpotEditEntityResult IChipEditsCallback.FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve)
        {
            return _evaluationData.FindOrCreateChipSpotEditEntity(runId, flowCell, channel, curve);
        }

        void IChipEditsCallback.UpdateAfterChipDataChange()
        {
            _evaluationData.UpdateAfterChipDataChange();
        }
    }
}
