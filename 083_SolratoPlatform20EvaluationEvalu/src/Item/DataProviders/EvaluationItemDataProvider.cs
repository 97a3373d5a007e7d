/*
 * Bundles the curve provider and the single run/channel checker that an evaluation item reads
 * through its data provider.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders
{
  public class EvaluationItemDataProvider : IEvaluationItemDataProvider
  {
    /// <summary>
    /// Builds both default helpers over the same EvaluationData so they answer about the same
    /// evaluation. The second constructor accepts any implementations instead.
    /// </summary>
    public EvaluationItemDataProvider(EvaluationData evaluationData)
      : this(new EvaluationCurveProvider(evaluationData),
        new SingleRunAndChannelChecker(evaluationData))
    {
    }

    public EvaluationItemDataProvider(IEvaluationCurveProvider curveProvider, ISingleRunAndChannelChecker singleRunAndChannelChecker)
    {
      CurveProvider = curveProvider;
      SingleRunAndChannelChecker = singleRunAndChannelChecker;
    }
 
    public IEvaluationCurveProvider CurveProvider { get; }

    public ISingleRunAndChannelChecker SingleRunAndChannelChecker { get;  }
  }
}
