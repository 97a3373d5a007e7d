/*
 * Callback reporting whether the channel-by-channel view is shown.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IChannelByChannelVisibilityCallback
    {
        bool ChannelByChannelShown();
    }
}
