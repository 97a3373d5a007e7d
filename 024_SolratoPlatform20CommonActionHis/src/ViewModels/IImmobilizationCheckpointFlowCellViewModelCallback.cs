/*
 * Callback for low and high limit edits on a flow cell, with the limits passed as strings.
 */
namespace Solrato.Platform20.Common.ActionHistory.ViewModels
{
	public interface IImmobilizationCheckpointFlowCellViewModelCallback
	{
		void LowLimitChanged(short flowCell, string lowLimit);
		void HighLimitChanged(short flowCell, string highLimit);
	}
}
