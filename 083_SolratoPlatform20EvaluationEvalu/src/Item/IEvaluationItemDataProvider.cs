using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    /// <summary>
    /// Specifies the ability to get the CurveProvider and SingleRunAndChannelChecker.
    /// </summary>
    public interface IEvaluationItemDataProvider
    {
        /// <summary>
        /// Gives access to curves and to checking for a single run and channel.
        /// </summary>
        IEvaluationCurveProvider CurveProvider { get; }
        ISingleRunAndChannelChecker SingleRunAndChannelChecker { get; }
    }
}
