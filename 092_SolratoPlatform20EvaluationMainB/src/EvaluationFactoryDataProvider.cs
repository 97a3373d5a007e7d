/*
 * Builds the providers that evaluation items draw on, all from a single EvaluationData and a
 * single InjectionAssignmentsUpdater. Create builds one RunCurvesProvider and passes it to both
 * the chip-edit and variable-edit providers, so both read run curves through the same instance.
 * The injection assignments updater is also shared: it goes into the chip-edit updater and into
 * the variable-edit provider. The constructor only stores the three finished providers.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    public class EvaluationFactoryDataProvider
    {
        public IRunStatusProvider RunStatusProvider { get; }

        public ChipEditsProvider ChipEditsProvider { get; }

        public VariableEditsProvider VariableEditsProvider { get; }

        public static EvaluationFactoryDataProvider Create(EvaluationData evaluationData, InjectionAssignmentsUpdater injectionAssignmentsUpdater)
        {
            // A single instance, reused for chip edits and variable edits below.
            var runCurvesProvider = new RunCurvesProvider(evaluationData);
            var runStatusProvider = new RunStatusProvider(evaluationData);

            var chipEditsCallbackHandler = new ChipEditsCallbackHandler(evaluationData);

            // Chip edits are written through a ChipEditsUpdater, which pairs the callback handler
            // bound to evaluationData with the shared injection assignments updater.
            var chipEditsProvider = new ChipEditsProvider(runCurvesProvider, new ChipEditsUpdater(chipEditsCallbackHandler, injectionAssignmentsUpdater));

            var dataEditsProvider = new DataEditsProvider(evaluationData);

            var variableEditsProvider = new VariableEditsProvider(runCurvesProvider, dataEditsProvider, injectionAssignmentsUpdater);

            return new EvaluationFactoryDataProvider(runStatusProvider, chipEditsProvider, variableEditsProvider);
        }

        public EvaluationFactoryDataProvider(IRunStatusProvider runStatusProvider, ChipEditsProvider chipEditsProvider, VariableEditsProvider variableEditsProvider)
        {
            RunStatusProvider = runStatusProvider;
            ChipEditsProvider = chipEditsProvider;
            VariableEditsProvider = variableEditsProvider;
        }
    }
}
