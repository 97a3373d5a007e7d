using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels
{
    /// <summary>
    /// This view model handles the PME drive view.
    /// </summary>
    public class PredefinedMethodEditorDialogViewModel : PropertyChangedNotifier
    {
        private const string QuestionMessage = "Are you sure you want to exit the editor? Editing will be dismissed if not saved.";

        /// <summary>
        /// Initializes a new instance of the <see cref="PredefinedMethodEditorDialogViewModel"/> class.
        /// </summary>
        public PredefinedMethodEditorDialogViewModel(PredefinedMethodEditorViewModel predefinedMethodEditorViewModel, ICommand closeCommand)
        {
            PredefinedMethodEditorViewModel = predefinedMethodEditorViewModel;
            CloseCommand = closeCommand;
        }

        /// <summary>
        /// Gets the PredefinedMethodEditorViewModel object.
        /// </summary>
        public PredefinedMethodEditorViewModel PredefinedMethodEditorViewModel { get; }

        /// <summary>
        /// Gets the 'close' command strategy.
        /// </summary>
        public ICommand CloseCommand { get; }

        /// <summary>
        /// Gets the command strategy to be executed when user tries to close the window.
        /// </summary>
        public ICommand ClosingCommand => new DelegateCommand(Close);

        /// <summary>
        /// Decides whether the window will be closed.
        /// </summary>
        public void Close()
        {
            // The editor is closed only when the user confirms; declining leaves the window and
            // its unsaved edits open.
            if (PredefinedMethodEditorViewModel.QuestionMessage(QuestionMessage))
            {
                // The editor view model is passed as the command parameter, so the close command
                // receives the editor it closes.
                CloseCommand.Execute(PredefinedMethodEditorViewModel);
            }
        }
    }
}
