namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces
{
    /// <summary>
    /// Represents a classifier that trains on and predicts with the same models
    /// </summary>
    public interface IClassifier : ITrainer, IPredictor
    {
    }
}
