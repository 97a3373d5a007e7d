/*
 * Reports whether channel, flow cell and run information should be visible.
 */
namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
	public interface ISolventCorrectionVisibilityCallback
	{
		bool ChannelVisibility { get; }
		bool FlowCellVisibility { get; }
		bool RunVisibility { get; }
	}
}
