/*
 * Moves an injection row to a new place for the repositioning interface, without any locking. When
 * the target is not a bottle, the source and target are resolved to hotel position rows and passed
 * as one request to RepositionHandling, which the constructor builds from the same method,
 * positioning handler and needle arrangement. When the target is a bottle, a positioning row is
 * built from the source vial row and checked against the bottle. The user may be asked to confirm
 * when channel vials are unused, and then the bottle content is set and positioning is run again.
 * Error queries report no error.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Solrato.Platform20.Control.MethodBuilderModel;

using JetBrains.Annotations;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// Don't use locking, handle only repositioning
    /// </summary>
    internal sealed class ImmobilizationRepositioner : IRepositioner
    {
        private readonly Method _method;
        private RepositionHandling _repositionHandling;
        private readonly IBottlePositions _bottle;
        private readonly IPositioningHandler _positioningHandler;
        private readonly MultiNeedle _multiNeedle;
        private readonly IDialogService _dialogService;

        public ImmobilizationRepositioner([NotNull] Method method, IBottlePositions bottle, IPositioningHandler positioningHandler, MultiNeedle multiNeedle, bool isGxPpublished, IDialogService dialogService)
        {
            _method = method;
            _bottle = bottle;
            _positioningHandler = positioningHandler;
            _multiNeedle = multiNeedle;
            _dialogService = dialogService;
            // The isGxPpublished flag goes only to RepositionHandling and is not kept in this
            // class.
            _repositionHandling = new RepositionHandling(method, positioningHandler, isGxPpublished, multiNeedle);
        }

        /// <summary>
        /// Doesn't lock, only positions if possible
        /// </summary>
        public RepositioningError TryLockToPosition(Guid assayStep, Guid command, int cycle, InjectRowIdentifier injectRow, InjectPosition fromPosition,
            InjectPosition toPosition)
        {
            // For a target that is not a bottle, the result of the single request move is returned
            // as it is.
            if (!toPosition.IsBottle)
            {
                HotelPositionRow hotelPositionRowLocked = GetHotelPositionRow(fromPosition);
                HotelPositionRow hotelPositionRowToMove = GetHotelPositionRow(toPosition);
                return _repositionHandling.Move(new[]
                    { new RepositioningRequest(hotelPositionRowLocked, hotelPositionRowToMove) });
            }
            // For a bottle target, fromPosition.HotelPosition must address a rack in the method's
            // hotel, because the vial row is read from there.
            VialRow vialRow = _method.Hotel[fromPosition.HotelPosition.GetRackPosition()].GetVialRow(fromPosition.HotelPosition.Position, _multiNeedle);
            // The row takes its lock state from the defining vial and carries every vial's content
            // in row order.
            var positioningRow = new PositioningRow(vialRow.DefiningVial.IsLocked, 0, PositionRowType.Injection, vialRow.Vials.Select(v => v.VialContent));
            positioningRow.IsMix = vialRow.DefiningVial.Group.GroupType == PositioningGroupType.MixWith;
            // The message string is turned into a RepositioningError by implicit conversion.
            if (fromPosition.IsBottle && fromPosition.Bottle == Bottle.None)
            {
                return "Not positioned not possible to position in bottle.";
            }
            // The bottle is checked before anything changes, so a rejected row leaves both the
            // bottle and the positioning untouched.
            RepositioningError error = _bottle.CanPlaceRow(positioningRow);
            if (error.IsError)
            {
                return error;
            }

            // If the user declines the confirmation, NoError is returned without changing the
            // bottle, so a cancel is not reported as a failure.
            if (ReagentBottle8K.IsAnyChannelVialUnused(new List<VialRow> { vialRow }) && !ReagentBottle8K.AskUserForNotAllChannelsConfirmation(_dialogService))
            {
                return RepositioningError.NoError;
            }
            // The content is set first so that RunPositioning works from the new bottle content.
            _bottle.SetContent(positioningRow);
            _positioningHandler.RunPositioning();
            return RepositioningError.NoError;
        }

        private HotelPositionRow GetHotelPositionRow(InjectPosition position)
        {
            // The same rack position both indexes the hotel and is passed on to the rack's lookup.
            return _method.Hotel[position.HotelPosition.GetRackPosition()].GetHotelPositionRow(position.HotelPosition.Position, _multiNeedle, position.HotelPosition.GetRackPosition());
        }

        /// <summary>
        /// Always reports NoError, because no positioning check is made here.
        /// </summary>
        public RepositioningError TryGetPositioningError(Guid assayStep, Guid command, int cycle, InjectRowIdentifier injectRow) => RepositioningError.NoError;
    }
}
