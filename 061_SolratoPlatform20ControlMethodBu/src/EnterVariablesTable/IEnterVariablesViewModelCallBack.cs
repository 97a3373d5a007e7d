/*
 * Callbacks into the variables table: an exclude-channel prompt that returns a dialog response, a
 * GxP refresh and a cycle-selection notice.
 */
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable
{
	public interface IEnterVariablesViewModelCallBack
	{
		DialogResponse ShowExcludeChannelMessage();

		void RefreshGxPState();

		void CycleSelectionChanged();
	}
}
