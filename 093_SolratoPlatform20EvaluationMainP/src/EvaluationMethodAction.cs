/*
 * Pairs a display title with the command it triggers, both fixed at construction and not changed
 * afterwards.
 */
namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    using System.Windows.Input;
    using Solrato.Platform20.Common.PropertyChangedSupport;

    public class EvaluationMethodAction : PropertyChangedNotifier
    {
        public string ActionTitle { get; private set; }

        public ICommand ActionCommand { get; private set; }

        public EvaluationMethodAction(string title, ICommand command)
        {
            ActionTitle = title;
            ActionCommand = command;
        }
    }
}
