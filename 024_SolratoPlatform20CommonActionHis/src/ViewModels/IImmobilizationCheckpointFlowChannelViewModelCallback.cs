/*
 * Callback for low and high limit edits on a flow cell within a flow channel, with the limits
 * passed as strings.
 */
namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
	public interface IImmobilizationCheckpointFlowChannelViewModelCallback
	{
		void LowLimitChanged(short flowChannel, short flowCell, string lowLimit);
		void HighLimitChanged(short flowChannel, short flowCell, string highLimit);
	}
}
