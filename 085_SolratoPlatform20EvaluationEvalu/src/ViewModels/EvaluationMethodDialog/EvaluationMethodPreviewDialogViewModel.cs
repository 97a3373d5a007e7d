/*
 * Wraps a stored method's preview model for a dialog. It exposes the name and description and a
 * read-only preview. The close command is supplied by the caller, and a Save as command is created
 * only from an optional save-as manager.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.EvaluationMethodDialog;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    /// <summary>
    /// Read-only preview dialog for a saved evaluation method; offers Save as only when a
    /// save-as manager is given (evaluation method from a procedure revision).
    /// </summary>
    public class EvaluationMethodPreviewDialogViewModel : PropertyChangedNotifier
    {
        public EvaluationMethodPreviewDialogViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel, ICommand closeCommand)
            : this(evaluationMethodPreviewModel, closeCommand, null)
        {
        }

        public EvaluationMethodPreviewDialogViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel, ICommand closeCommand, PublishedEvaluationMethodSaveAsManager saveAsManager)
        {
            Model = evaluationMethodPreviewModel;
            // Passes true, whereas the evaluation-screen tool builds its preview with false.
            PreviewViewModel = new EvaluationMethodPreviewViewModel(evaluationMethodPreviewModel, true);
            CloseCommand = closeCommand;
            if (saveAsManager != null)
            {
                // Without a manager, SaveAsCommand stays null.
                SaveAsCommand = new DelegateCommand(saveAsManager.SaveAs);
            }
        }

        private EvaluationMethodPreviewModel Model { get; }

        public EvaluationMethodPreviewViewModel PreviewViewModel { get; }

        public ICommand CloseCommand { get; }

        public ICommand SaveAsCommand { get; }

        /// <summary>
        /// Name and Description are read from the model on each access, not copied.
        /// </summary>
        public string Name => Model.Name;

        public string Description => Model.Description;
    }
}
