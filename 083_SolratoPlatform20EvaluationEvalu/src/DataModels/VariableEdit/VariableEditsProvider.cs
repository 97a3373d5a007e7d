/*
 * Builds VariableEdits from the current curves of the runs, the current data edits and a callback.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

    public class VariableEditsProvider
    {
        private readonly IRunCurvesProvider _runCurvesProvider;
        private readonly IVariableEditsCallback _variableEditsCallback;
        private readonly IDataEditsProvider _dataEditsProvider;

        public VariableEditsProvider(IRunCurvesProvider runCurvesProvider, IDataEditsProvider dataEditsProvider, IVariableEditsCallback variableEditsCallback)
        {
            // All three dependencies are checked at construction, and a null throws
            // ArgumentNullException, so the property below can use them without further checks.
            _runCurvesProvider     = runCurvesProvider
                                         ?? throw new ArgumentNullException(nameof(runCurvesProvider));
            _dataEditsProvider     = dataEditsProvider
                                         ?? throw new ArgumentNullException(nameof(dataEditsProvider));
            _variableEditsCallback = variableEditsCallback
                                         ?? throw new ArgumentNullException(nameof(variableEditsCallback));
        }

        /// <summary>
        /// Creates a new VariableEdits on every read, fetching the curves and data edits again each
        /// time.
        /// </summary>
        public VariableEdits VariableEdits
            => new VariableEdits(_runCurvesProvider.CurvesFromRuns(), _dataEditsProvider.DataEdits, _variableEditsCallback);
    }
}
