using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    /// <summary>
    /// Classifier with asynchronous Train and Predict.
    /// </summary>
    internal interface ISubClassifier
    {
        /// <summary>
        /// Train is asynchronous, so callers should await it before calling Predict.
        /// </summary>
        Task Train();

        Task<PredictResults> Predict();
    }
}
