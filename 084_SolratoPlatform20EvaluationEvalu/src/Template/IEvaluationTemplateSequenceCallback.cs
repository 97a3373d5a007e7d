/*
 * Declares the steps for applying an evaluation method, numbered from the variable editor through
 * solvent correction to the evaluation items.
 */
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public interface IEvaluationTemplateSequenceCallback
    {
        bool ApplyEvaluationMethodStep1VariableEditor();

        bool ApplyEvaluationMethodStep2SolventCorrection();

        /// <summary>
        /// The only asynchronous step, returning a Task.
        /// </summary>
        Task ApplyEvaluationMethodStep3EvaluationItems();

        void ApplyEvaluationMethodStep3EvaluationItemsSetSelectedItem();

        void ApplyEvaluationMethodStep3EvaluationItemsUpdateExportModel();

        void ApplyEvaluationMethodStep3EvaluationItemsRaiseEvaluationMethodApplied();
    }
}
