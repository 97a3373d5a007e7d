/*
 * Callback for machine learning settings: notices about the usage switch, the model version and
 * the prediction model, awaitable Train and Predict calls (Predict yields a bool), and an allowed
 * flag with a disallowed tooltip.
 */
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel
{
    public interface IMachineLearningSettingsCallback
    {
        void UseMachineLearningChanged();

        void ModelVersionChanged();

        void PredictionModelChanged();

        Task Train();

        Task<bool> Predict();

        bool MachineLearningAllowed { get; }

        string MachineLearningDisallowedTooltip { get; }
    }
}
