namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Notifies the owner that a flow path changed; the sender identifies the command involved.
	/// </summary>
	public interface IFlowPathCommandViewModelCallback
	{
		/// <summary>
		/// Notification that FlowPath data has been changed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		void FlowPathChanged(object sender);
	}
}
