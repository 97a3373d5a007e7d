/*
 * Gives access to chip spot edits for the curves of a set of runs. Curves are located by run id,
 * flow cell and channel. The chip spot entity is found or created through the callback, and
 * EditsPerformed tells the callback to refresh after changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

    /// <summary>
    /// Public interface for accessing the Chip edits.
    /// </summary>
    public class ChipEdits
    {
        private readonly IEnumerable<EditableCurveDataModel> _curvesFromRuns;
        private readonly IChipEditsCallback _callback;

        internal ChipEdits(IEnumerable<EditableCurveDataModel> curvesFromRuns, IChipEditsCallback callback)
        {
            _curvesFromRuns = curvesFromRuns;
            _callback = callback;
        }

        public EvaluationPropertiesChipSpotEntity ChipSpotEntity(Guid runId, FlowCellType flowCell, int channel)
        {
            var curve = FindCurve(runId, flowCell, channel);
            // The curve is null when nothing matches, but it is still passed to the callback to
            // find or create the entity.
            return _callback.FindOrCreateChipSpotEditEntity(runId, flowCell, channel, curve).Entity;
        }

        public bool IsChannelEnabled(Guid runId, FlowCellType flowCell, int channel)
        {
            var curve = FindCurve(runId, flowCell, channel);
            return curve != null;
        }

        private EditableCurveDataModel FindCurve(Guid runId, FlowCellType flowCell, int channel)
        {
            // Re-enumerates the curve sequence on every call and returns the first match, or null.
            // IsChannelEnabled reports null as a disabled channel.
            return _curvesFromRuns.Where(c => c.CurveOrigin.RunId == runId)
                                  .Where(c => c.CurveOrigin.FlowCell == flowCell)
                                  .FirstOrDefault(c => c.CurveOrigin.FlowChannel == channel);
        }

        public void EditsPerformed()
        {
            _callback.UpdateAfterChipDataChange();
        }
    }
}
