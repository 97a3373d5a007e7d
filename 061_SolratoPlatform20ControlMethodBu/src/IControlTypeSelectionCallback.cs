using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Interface for callback informing window result
	/// </summary>
	public interface IControlTypeSelectionCallback
	{
		/// <summary>
		/// Called when the user has selected something in the window
		/// </summary>
		void ControlTypeSelected(
			SelectControlTypeViewModel caller,
			MethodRunInjectionControlType type);

		/// <summary>
		/// Check if selection is allowed (assay start control selection of concentration assay blank control is not allowed)
		/// </summary>
		bool SelectionAllowed(SelectControlTypeViewModel caller);
	}
}
