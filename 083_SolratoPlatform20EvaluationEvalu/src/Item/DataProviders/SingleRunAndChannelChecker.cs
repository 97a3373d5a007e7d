/*
 * Answers whether the evaluation covers a single run and a single channel by delegating to
 * EvaluationData. IsSingleRun calls a method on each read, while IsSingleChannel reads a property.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public sealed class SingleRunAndChannelChecker : ISingleRunAndChannelChecker
  {
    private readonly EvaluationData _evaluationData;

    public SingleRunAndChannelChecker(EvaluationData evaluationData)
    {
      _evaluationData = evaluationData;
    }

    public bool IsSingleRun => _evaluationData.IsSingleRun();

    public bool IsSingleChannel => _evaluationData.IsSingleChannel;
  }
}
