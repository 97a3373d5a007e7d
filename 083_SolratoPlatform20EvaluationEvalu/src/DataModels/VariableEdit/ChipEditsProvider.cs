/*
 * Builds a new ChipEdits on every read of the property, using the current curves of the runs and
 * ChipEditsUpdater as the callback. As a result, edits reported through ChipEdits also update
 * injection assignments.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

    public class ChipEditsProvider
    {
        private readonly IRunCurvesProvider _runCurvesProvider;
        private readonly ChipEditsUpdater _chipEditsUpdater;

        public ChipEditsProvider(IRunCurvesProvider runCurvesProvider, ChipEditsUpdater chipEditsUpdater)
        {
            _runCurvesProvider = runCurvesProvider;
            _chipEditsUpdater = chipEditsUpdater;
        }

        public ChipEdits ChipEdits => new ChipEdits(_runCurvesProvider.CurvesFromRuns(), _chipEditsUpdater);
    }
}
