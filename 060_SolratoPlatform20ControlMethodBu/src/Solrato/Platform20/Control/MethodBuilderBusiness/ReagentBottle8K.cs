/*
 * Manages what a method's custom reagent flask holds: it reports the current content and volume,
 * checks rows of vials dragged from a plate, assigns their single shared content to the flask, or
 * empties it. Changes are blocked when the method is GxP-published and the bottle holds content
 * from locked assay steps. Each successful change reruns positioning through the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.MethodBuilderBusiness
{
    /// <summary>
    /// Model for <seealso cref="ReagentBottle8K"/> logic.
    /// </summary>
    public class ReagentBottle8K
    {
        private const string GxpLockedErrorMessage = "Position locked by developer";
        private Method _method;
        private IPositioningHandler _positioningHandler;
        private readonly IDialogService _dialogService;
        private readonly MultiNeedle _needles;
        public bool ContentChangeAllowed { get; }

        public PositioningVial CurrentContent => _method.CustomReagentFlaskContent;

        public bool HasAssignedContent => !(_method.CustomReagentFlaskContent is EmptyPositioningVial);

        public ReagentBottle8K(Method method, IPositioningHandler positioningHandler, bool isGxPPublished, IDialogService dialogService, MultiNeedle needles)
        {
            _method = method;
            _positioningHandler = positioningHandler;
            _dialogService = dialogService;
            _needles = needles;

            // Fixed at construction: changes are allowed if the method is not GxP-published, if
            // the flask is empty, or if no rows from GxP-locked assay steps are in the reagent
            // bottle.
            ContentChangeAllowed = !isGxPPublished || _method.CustomReagentFlaskContent is EmptyPositioningVial
                                                   || !method.HasRowsFromGxPLockedAssayStepsInReagentBottle();
        }

        public int Volume
        {
            get
            {
                // A zero or negative flask volume reads as 0. Otherwise S1Volume is divided by
                // 1000 with integer truncation, so 2500 yields 2.
                if (_method.Hotel.CustomReagentFlask.Volume <= 0)
                {
                    return 0;
                }

                return _method.S1Volume() / 1000;
            }
        }

        public bool CanAcceptRows(PlateDragData rows)
        {
            return ContentChangeAllowed && (GetPlacementErrorMessage(rows) == null);
        }
        public void EmptyBottle()
        {
            if (!ContentChangeAllowed)
            {
                throw new InvalidOperationException(GxpLockedErrorMessage);
            }

            _method.CustomReagentFlaskContent = new EmptyPositioningVial();
            // Positioning reruns with both flags false, while SetContent calls it with its
            // defaults.
            _positioningHandler.RunPositioning(false, false);
        }

        private IEnumerable<VialRow> GetVialRows(PlateDragData rowsToPlace)
        {
            // Each dragged vial's defining position is resolved to its rack in the hotel, and the
            // whole vial row at that position is taken, according to the needle layout.
            return rowsToPlace.Vials
                .Select(v => _method.Hotel[v.DefiningPosition.GetRackPosition()].GetVialRow(v.DefiningPosition.Position, _needles))
                .ToList();
        }

        public string GetPlacementErrorMessage(PlateDragData rowToPlace)
        {
            var vialRows = GetVialRows(rowToPlace);

            // Only booked vials on used channels count, and their contents are deduplicated, so
            // rows sharing one content give a count of one.
            var distinctVials = vialRows.SelectMany(row => row.Vials).Where(v => v.IsBooked && v.VialContent.IsChannelUsed)
                                                 .Select(v => v.VialContent).Distinct().ToList();

            // The checks run in order and the first failure is returned: the lock, then a row with
            // no used channel, then a row whose first used vial is a mix, then any count of
            // distinct contents other than one.
            if (!ContentChangeAllowed)
            {
                return GxpLockedErrorMessage;
            }
            if (vialRows.Any(row => row.AreAllVialsUnused))
            {
                return "No channels used";
            }

            if (vialRows.Any(row => row.FirstUsedVial.VialContent.PositionRowType == PositionRowType.Mix))
            {
                return "Mix not allowed";
            }

            if (distinctVials.Count != 1)
            {
                return "All variables must be the same";
            }
            return null;
        }

        public void SetContent(PlateDragData rowsToPlace)
        {
            var vialRows = GetVialRows(rowsToPlace);
            // Single throws unless there is exactly one distinct used content, the same condition
            // that GetPlacementErrorMessage reports as "All variables must be the same".
            var content = vialRows.SelectMany(row => row.Vials).Where(v => v.IsBooked && v.VialContent.IsChannelUsed)
                                  .Select(v => v.VialContent).Distinct().Single();
            // If the user declines the prompt about unused channels, the method returns and the
            // flask is left unchanged.
            if (IsAnyChannelVialUnused(vialRows) && !AskUserForNotAllChannelsConfirmation(_dialogService))
            {
                return;
            }

            if (!ContentChangeAllowed)
            {
                throw new InvalidOperationException(GxpLockedErrorMessage);
            }

            _method.CustomReagentFlaskContent = content ?? throw new ArgumentException("Could not find content.", nameof(content));
            _method.UnlockAllWithContent(content);
            _positioningHandler.RunPositioning();
        }

        public static bool IsAnyChannelVialUnused(IEnumerable<VialRow> rowToPlace)
        {
            return rowToPlace.Any(row => row.IsAnyVialUnused);
        }

        public static bool AskUserForNotAllChannelsConfirmation(IDialogService dialogService)
        {
            var messageBoxText = Formatter.Invariant($"Injections from the reagent bottle always address all channels, also channels marked as unused.{Environment.NewLine}Do you want to proceed?");

            return dialogService.ShowMessageBoxYesNo(messageBoxText) == DialogResponse.YES;
        }
    }
}
