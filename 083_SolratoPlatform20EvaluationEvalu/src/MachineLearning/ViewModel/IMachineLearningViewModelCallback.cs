/*
 * Callback receiving machine learning changes as an IMachineLearningChanges map, the usage-switch
 * notice, and the allowed flag with its disallowed tooltip text.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public interface IMachineLearningViewModelCallback
    {
        void MachineLearningChanged(IMachineLearningChanges changes);

        void UseMachineLearningChanged();

        bool MachineLearningAllowed { get; }

        string MachineLearningDisallowedTooltip { get; }
    }
}
