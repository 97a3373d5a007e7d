/*
 * A classifier of one classification type. It trains and predicts asynchronously on curve lists,
 * gives a nullable probability per key, and says whether prediction needs training data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IBlsClassifier
    {
        bool IsTrainingDataRequiredForPrediction { get;} 
        float? GetProbability(IKey key);
        Task Predict(List<ICurveModel> curves);
        Task Train(List<ICurveModel> curves);
        BlsClassificationTypes ClassifierType { get; }
    }
}
