using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Interfaces;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	/// <summary>
	/// represents the trays contained in the place holders of the hotel
	/// </summary>
	public class EmptyTrayViewModel : TrayViewModelBase
	{
		/// <summary>
		/// The queued request argument is accepted but never used.
		/// </summary>
		public EmptyTrayViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem)
		{
		}
	}
}
