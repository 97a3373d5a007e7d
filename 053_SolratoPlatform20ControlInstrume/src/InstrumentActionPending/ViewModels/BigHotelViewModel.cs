/*
 * Builds a hotel of six numbered shelves and keeps at most one shelf previewing. Each shelf's
 * preview toggle goes to one handler. That handler turns the other previews off, locks or unlocks
 * drag and drop on every shelf, then re-raises the toggle to this model's listeners.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	public class BigHotelViewModel : HotelViewModelBase
	{
		public event EventHandler PreviewToggled;

		public BigHotelViewModel(IInstrumentActivityQueuedRequest instrumentActivityListItem, IControlSoftware controlSoftware)
			: base(instrumentActivityListItem, controlSoftware)
		{
			// Shelves are numbered 1 to 6. The invariant-culture text of the number is each
			// shelf's label, e.g. "3" for shelf 3.
			for (int number = 1; number <= 6; number++)
			{
				var shelfViewModel = new ShelfViewModel(instrumentActivityListItem, number.ToString(NumberFormatInfo.InvariantInfo), number);
				shelfViewModel.PreviewToggled += ShelfOnPreviewToggled;
				AddShelf(shelfViewModel);
			}
			DisplayRackTrayInfo(instrumentActivityListItem);
		}

		private void ShelfOnPreviewToggled(object sender, EventArgs eventArgs)
		{
			var shelfViewModelToggled = (ShelfViewModel)sender;
			// Turning a preview on locks drag and drop on all shelves, the toggled one included;
			// turning it off unlocks all of them.
			if (shelfViewModelToggled.ShowPreview) // on off changed
			{
				foreach (ShelfViewModel shelfViewModel in Shelves)
				{
					if (shelfViewModelToggled != shelfViewModel)
					{
						shelfViewModel.ShowPreview = false;
					}
					shelfViewModel.Content.IsDragAndDropLocked = true;
				}
			}
			else
			{
				foreach (ShelfViewModel shelfViewModel in Shelves)
				{
					shelfViewModel.Content.IsDragAndDropLocked = false;
				}
			}
			if (PreviewToggled != null)
			{
				// The toggled shelf, not this model, is passed on as sender, with null event args.
				PreviewToggled(sender, null);
			}
		}
	}
}
