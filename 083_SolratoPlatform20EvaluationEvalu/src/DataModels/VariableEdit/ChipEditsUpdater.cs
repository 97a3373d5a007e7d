/*
 * Decorates another chip edits callback: entity lookups pass straight through, while a chip data
 * change also triggers an injection assignment update.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;

    public class ChipEditsUpdater : IChipEditsCallback
    {
        private readonly IChipEditsCallback _chipEditsCallback;
        private readonly InjectionAssignmentsUpdater _injectionAssignmentsUpdater;

        public ChipEditsUpdater(IChipEditsCallback chipEditsCallback, InjectionAssignmentsUpdater injectionAssignmentsUpdater)
        {
            _chipEditsCallback = chipEditsCallback;
            _injectionAssignmentsUpdater = injectionAssignmentsUpdater;
        }

        public void UpdateAfterChipDataChange()
        {
            // The wrapped callback runs first and injection assignments are updated second. If the
            // first call throws, the assignment update does not run, and swapping the two lines
            // would update assignments before the chip data change is handled.
            _chipEditsCallback.UpdateAfterChipDataChange();
            _injectionAssignmentsUpdater.UpdateInjectionAssignments();
        }

        public ChipSpotEditEntityResult FindOrCreateChipSpotEditEntity(Guid runId, FlowCellType flowCell, int channel, ICurveDataModel curve)
        {
            return _chipEditsCallback.FindOrCreateChipSpotEditEntity(runId, flowCell, channel, curve);
        }
    }
}
