/*
 * Hotel shown in the pending instrument action list, whose shelves hold tray view models. Derived
 * classes add shelves through AddShelf, which also subscribes to each shelf's drop event.
 * DisplayRackTrayInfo places the method's used trays into free hotel positions and creates a tray
 * view model for each one. Dropping a tray onto a shelf swaps it with that shelf's content. Both
 * paths end by reporting the resulting tray list, sorted by Id, to
 * ControlSoftware.UpdateTrayPositioning.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilder.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	/// <summary>
	/// represents a hotel as displayed in the instrument action list in status "Pending"
	/// </summary>
	public class HotelViewModelBase : ValidatingViewModel
	{
		/// <summary>
		/// Ensures shelves are disposed only once even if Dispose is called repeatedly.
		/// </summary>
		private bool _isDisposed;

		protected IInstrumentActivityQueuedRequest InstrumentActivityListItem { get; }
		protected IControlSoftware ControlSoftware { get; }

		/// <summary>
		/// provides a mapping between rack position in hotel and rack tray
		/// </summary>
		public List<ShelfViewModel> Shelves { get; }

		/// <summary>
		/// returns the required rack trays for the method of the instrument action,
		/// ordered by rack name
		/// </summary>
		public List<IRackTray> TraysUsedInMethod
			=>
				Shelves.Where (shelf => !shelf.IsEmpty)
						.Select (shelf => shelf.Content.RackTray)
						.ToList()
						.OrderBy (x => x.Id).ToList();

		/// <summary>
		/// Rebuilds and sorts the tray list on every read, so it reflects the current shelf
		/// contents.
		/// </summary>
		public bool IsEmpty => TraysUsedInMethod.Count == 0;

		#region constructor

		public HotelViewModelBase(
				IInstrumentActivityQueuedRequest instrumentActivityListItem,
				IControlSoftware controlSoftware)
		{
			InstrumentActivityListItem = instrumentActivityListItem;
			ControlSoftware = controlSoftware;
			Shelves = new List<ShelfViewModel>();
		}

		#endregion

		#region public methods

		/// <summary>
		/// add the method defined trays to the instrument action and update tray positioning
		/// </summary>
		public virtual void UpdatePositioning()
		{
		}

		/// <summary>
		/// Returns without changes when there are no run parameters, when the method defines no
		/// trays, or when the request is not waiting for user action.
		/// </summary>
		public void DisplayRackTrayInfo(IInstrumentActivityQueuedRequest instrumentActivityListItem)
		{
			var parameters = instrumentActivityListItem.QueueManager.GetInstrumentActivityParametersMethodRun();
			if(parameters == null) return;

			var method = ControlSoftware.PreRunMethod(parameters.MdlMethod);
			if(method?.DefinedTrays == null) return;

			if(instrumentActivityListItem.State != InstrumentActivityRequestState.UserActionRequired) return;

			// Null and unused trays are dropped before they are stored on the parameters and
			// counted, so only these trays receive positions.
			var trays = method.DefinedTrays.Where(t => t != null && t.IsUsed).ToList();
			parameters.SetRackTrays(trays);
			var noOfTraysInMethod = trays.Count;

			var usedPositions = ControlSoftware.FindUsedTrayPositions(instrumentActivityListItem.RequestId);
			var maxTrays = ControlSoftware.Hotel.MaxTrays;
			var trayPositionFinder = new DefaultTrayPositionFinder(usedPositions, maxTrays);
			// Positions are 1-based: a free position of 3 fills Shelves[2]. The trays are taken in
			// list order, one per free position.
			var freePositions = trayPositionFinder.FindDefaultPositions(noOfTraysInMethod);

			var numberLoop = 0;
			foreach (var freePosition in freePositions)
			{
				var rackTrayInHotel = trays[numberLoop++];
				// An action type other than these three leaves the tray unplaced and the shelf
				// untouched, while numberLoop still advances.
				switch(instrumentActivityListItem.ActionType)
				{
					case RunTypeEnumeration.MethodBuilder:
					case RunTypeEnumeration.Immobilization:
						rackTrayInHotel.TrayPositionInHotel = freePosition;
						var plateViewModelFactory = new PlateViewModelFactory (
							new MethodVialMetadataRetriever (
								new ControlsHandler (parameters.MethodModel as Method, false, new NullPositioningHandler()),
								new MethodBuilderWellColorProvider(),
								false),
							NoDragDropCallback.Instance,
							ControlSoftware.Instrument.SystemConfiguration.Capabilities.Needles,
							NullSelectionHandler<HotelPosition>.Instance,
							VialStateExclusion.ExcludeLocking,
							ExtraPlateOperations.None);

						Shelves[freePosition - 1].Content = new MethodTrayViewModel (rackTrayInHotel, plateViewModelFactory, instrumentActivityListItem);
						break;

					case RunTypeEnumeration.Mdl:
						rackTrayInHotel.TrayPositionInHotel = freePosition;
						Shelves[freePosition - 1].Content = new MdlTrayViewModel (rackTrayInHotel, instrumentActivityListItem);
						break;
				}
			}

			// Reports the placements just made so the stored tray positioning matches the shelves.
			ControlSoftware.UpdateTrayPositioning (instrumentActivityListItem.RequestId, TraysUsedInMethod.ToList());
		}
		#endregion

		#region private methods

		private void ShelfViewModelOnTrayDroppedEvent (object sender, TrayDroppedEventArgs trayDroppedEventArgs)
		{
			// The sender must be a ShelfViewModel, since that is the only type subscribed through
			// AddShelf.
			var filledShelf = (ShelfViewModel)sender;

			// owner of the tray that has been moved from one to another slot
			var emptySlot = Shelves.FirstOrDefault(shelf => shelf.Content == trayDroppedEventArgs.DroppedTray);
			if (emptySlot != null)
				{
					emptySlot.Content = filledShelf.Content;
				}

			filledShelf.Content = trayDroppedEventArgs.DroppedTray;

			ControlSoftware.UpdateTrayPositioning (InstrumentActivityListItem.RequestId, TraysUsedInMethod.ToList());
		}

		/// <summary>
		/// Shelves must be added here rather than directly to Shelves, or they will not react to
		/// dropped trays.
		/// </summary>
		protected void AddShelf(ShelfViewModel shelfViewModel)
		{
			shelfViewModel.TrayDroppedEvent += ShelfViewModelOnTrayDroppedEvent;

			Shelves.Add(shelfViewModel);
		}

		#endregion

		#region overrides

		/// <summary>
		/// Shelves are disposed and cleared only on an explicit dispose; the base Dispose runs on
		/// every call.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if(!_isDisposed)
			{ 
				if(disposing && Shelves != null)
				{
					foreach(var shelf in Shelves)
					{ 
						shelf?.Dispose();
					}
					Shelves.Clear ();
				}

				_isDisposed = true;
			}
			base.Dispose (disposing);
		}

		#endregion
	}
}
