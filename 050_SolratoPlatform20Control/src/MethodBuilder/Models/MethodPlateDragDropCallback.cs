/*
 * Handles plate drag and drop in the method builder by delegating to a RepositionHandling built
 * from the method, positioning handler, GxP-published flag and needles. CanStartDrag asks whether
 * the dragged vials can move at all. CanBeDropped computes repositioning requests for the target
 * row and returns a message. Drop computes the same requests again, performs the move and then may
 * update the hotel selection.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilder.Models
{
   public sealed class MethodPlateDragDropCallback : IPlateDragDropCallback
   {
      public MethodPlateDragDropCallback(Method method,
                                         IPositioningHandler positioningHandler,
                                         ISelectionHandler<HotelPosition> selectionHandler,
                                         bool isGxpPublished,
                                         MultiNeedle needles)
      {
         Method = method ?? throw new ArgumentNullException(nameof(method));
         PositioningHandler = positioningHandler ?? throw new ArgumentNullException(nameof(positioningHandler));
         SelectionHandler = selectionHandler ?? throw new ArgumentNullException(nameof(selectionHandler));
         Repositioner = new RepositionHandling(Method, PositioningHandler, isGxpPublished, needles);
      }


      private Method Method { get; }

      private IPositioningHandler PositioningHandler { get; }

      public ISelectionHandler<HotelPosition> SelectionHandler { get; }

      private RepositionHandling Repositioner { get; }

      /// <summary>
      /// On a failed request lookup, returns the message of its single error; Single throws unless
      /// there is exactly one error. Otherwise returns what CanBeMoved reports for the requests.
      /// </summary>
      public string CanBeDropped(PlateDragData drag, HotelPositionRow destinationPosition)
      {
         var errorsAndRequests = Repositioner.TryGetRepositioningRequests(drag.Vials, drag.DragStartPosition, destinationPosition);
         return !errorsAndRequests ? errorsAndRequests.Errors.Single().Message : Repositioner.CanBeMoved(errorsAndRequests.Result);
      }

      public bool CanStartDrag(PlateDragData potentialDrag)
      {
         return Repositioner.PositionsCanBeMoved(potentialDrag.Vials);
      }

      /// <summary>
      /// The requests are recomputed here rather than carried over from CanBeDropped. A failed
      /// lookup throws ArgumentException carrying the first error's message.
      /// </summary>
      public void Drop(PlateDragData drag, HotelPositionRow destinationPosition)
      {
         var errorsAndRequests = Repositioner.TryGetRepositioningRequests(drag.Vials, drag.DragStartPosition, destinationPosition);
         if (!errorsAndRequests)
         {
            throw new ArgumentException($"Faulty drop was attempted: {errorsAndRequests.Errors.First().Message}");
         }

         // The selection moves to the target positions only when Move returns null; when displaced
         // rack positions come back, the selection is left unchanged.
         var displacedRackPositions = Repositioner.Move(errorsAndRequests.Result);
         if (displacedRackPositions == null)
         {
            SelectionHandler.SetSelection(errorsAndRequests.Result.SelectMany(row => row.Target.Positions));
         }
      }
   }
}
