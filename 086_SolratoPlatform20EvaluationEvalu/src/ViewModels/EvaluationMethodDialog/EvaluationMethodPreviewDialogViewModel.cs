/*
 * Backs a dialog that previews an evaluation method. It keeps the preview model privately, hands
 * it to a nested EvaluationMethodPreviewViewModel, and reads Name and Description straight from
 * it. The close command comes from the caller, and a save-as command exists only when a save-as
 * manager is supplied.
 */
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodCreation;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog
{
    public class EvaluationMethodPreviewDialogViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Builds a dialog without save-as support, so SaveAsCommand stays null.
        /// </summary>
        public EvaluationMethodPreviewDialogViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel, ICommand closeCommand)
            : this(evaluationMethodPreviewModel, closeCommand, null)
        { }

        public EvaluationMethodPreviewDialogViewModel(EvaluationMethodPreviewModel evaluationMethodPreviewModel, ICommand closeCommand, PublishedEvaluationMethodSaveAsManager saveAsManager)
        {
            Model = evaluationMethodPreviewModel;

            PreviewViewModel = new EvaluationMethodPreviewViewModel(evaluationMethodPreviewModel, true);
            CloseCommand = closeCommand;
            // Without a manager, SaveAsCommand is left null. With one, each execution calls SaveAs
            // on that same manager instance.
            if (saveAsManager != null)
            {
                SaveAsCommand = new DelegateCommand(() =>
                {
                    saveAsManager.SaveAs();
                });
            };
        }

        private EvaluationMethodPreviewModel Model { get; set; }
        public EvaluationMethodPreviewViewModel PreviewViewModel { get; private set; }
        
        public ICommand CloseCommand { get; private set; }

        public ICommand SaveAsCommand { get; private set; }

        /// <summary>
        /// Not cached: each read goes to Model, so it reflects whatever the model returns at that
        /// moment.
        /// </summary>
        public string Name
        {
            get
            {
                return Model.Name;
            }
        }

        public string Description
        {
            get
            {
                return Model.Description;
            }
        }
    }
}
