/*
 * Handles drag and drop of an interactive-run command's plate position. A drag may start only once
 * the method holds command data, and every destination is accepted. A drop locks the command to
 * the defining position of the destination row. After the lock, it moves the shared selection to
 * that row's positions and asks the position-text view model to revalidate.
 */
using System.Linq;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.InteractiveRunBusiness.Positioning
{
	/// <summary>
	/// Drag-and-drop callback for plate positions in the interactive run; the positioning handler
	/// is stored but not read here.
	/// </summary>
	public class InteractiveRunDragDropCallBack : IPlateDragDropCallback
	{
		private readonly IInteractiveRunPositioner _positioner;
		private readonly IPositioningHandler _positioningHandler;
		private readonly CommandIdentifier _commandIdentifier;
		private readonly Method _method;
		private readonly IRevalidator _positionAsTextViewModel;
		private readonly SelectionHandler<HotelPosition> _selectionHandler;

		public InteractiveRunDragDropCallBack(IInteractiveRunPositioner positioner, IPositioningHandler positioningHandler, CommandIdentifier commandIdentifier, Method method, IRevalidator positionAsTextViewModel, SelectionHandler<HotelPosition> selectionHandler)
		{
			_positioner = positioner;
			_positioningHandler = positioningHandler;
			_commandIdentifier = commandIdentifier;
			_method = method;
			_positionAsTextViewModel = positionAsTextViewModel;
			_selectionHandler = selectionHandler;
		}

		#region IPlateDragDropCallback implementation 

		public bool CanStartDrag(PlateDragData potentialDrag)
		{
			// Dragging is allowed only if at least one non-recurring assay step has a command
			// entry in the data row of its first cycle run. First() expects each such step to have
			// at least one cycle run.
			if (_method.AssaySteps.Where(assayStep => assayStep.RecurrenceType == RecurrenceType.None)
				.SelectMany(step => step.CycleRunCollection.First().CycleDataRow.CommandCycleDataList).FirstOrDefault() == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Null is returned for every destination, so no drop is rejected here.
		/// </summary>
		public string CanBeDropped(PlateDragData drag, HotelPositionRow destinationPosition)
		{
			return null;
		}

		/// <summary>
		/// Locks the command to the dropped row, then selects that row and revalidates the position text.
		/// </summary>
		public void Drop(PlateDragData drag, HotelPositionRow destinationPosition)
		{
			_positioner.Reposition(_commandIdentifier.Command, new InjectPosition(destinationPosition.DefiningPosition));
			_selectionHandler.SetSelection(destinationPosition.Positions);
			_positionAsTextViewModel.Revalidate();
		}
		#endregion
	}
}
