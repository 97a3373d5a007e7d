/*
 * Set operations over rack vial positions: the positions of a source rack's positioning-defining
 * vials are filtered and checked against those of a target rack. The target's positions are put
 * into a hash set first, so each lookup is quick. The same helpers also keep hotel-position
 * selections in line when a rack at a given rack position is swapped for one of another plate
 * type, and turn a rack definition's vials into hotel positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public static class PositioningOperations
    {
        /// <summary>
        /// Determines whether all vials positions on rack from definition positions exists on target.
        /// </summary>
        /// <param name="source">Rack of values used in getting source positions.</param>
        /// <param name="target">Rack of values used in determining if exists on target.</param>
        /// <returns>Returns true if all defining positions exists on target.</returns>
        public static bool AllBookedVialRowsFromSourceExistsInTarget(Rack source, Rack target)
        {
            return AllSourcePositionsExistsInTarget(source, target, vial => vial.IsBooked);
        }

        public static bool AllLockedVialRowsFromSourceExistsInTarget(Rack source, Rack target)
        {
            return AllSourcePositionsExistsInTarget(source, target, vial => vial.IsLocked);
        }

        /// <summary>
        /// Only source vials passing sourceFilter are checked. If none pass, All returns true, even
        /// for an empty target.
        /// </summary>
        public static bool AllSourcePositionsExistsInTarget(Rack source, Rack target, Func<Vial, bool> sourceFilter)
        {
            var targetPositions = target.PositioningDefiningVials.Select(vial => vial.Position).ToHashSet();
            return source.PositioningDefiningVials
                .Where(sourceFilter)
                .Select(vial => vial.Position)
                .All(targetPositions.Contains);
        }

        /// <summary>
        /// The result is the same filtered source positions minus those found on the target. Source
        /// order is kept, and repeats stay.
        /// </summary>
        public static IEnumerable<VialPosition> GetAllDefiningPositionsInSourceNotPresentInTarget(
            Rack source,
            Rack target,
            Func<Vial, bool> sourceFilter)
        {
            var targetPositions = target.PositioningDefiningVials
                .Select(vial => vial.Position)
                .ToHashSet();
            var positionsNotOnTarget = source.PositioningDefiningVials
                .Where(sourceFilter)
                .Select(vial => vial.Position)
                .Where(pos => !targetPositions.Contains(pos))
                .ToList();
            return positionsNotOnTarget;
        }
        /// <summary>
        /// Keeps input order, compares only the vial part of each hotel position, and ignores the
        /// target's rack position.
        /// </summary>
        public static IEnumerable<HotelPosition> GetPositionsPresentInTarget(
            IEnumerable<HotelPosition> positions,
            Rack target)
        {
            var targetPositions = target.PositioningDefiningVials.Select(vial => vial.Position).ToHashSet();
            var positionsPresentInTarget = positions
                .Where(pos => targetPositions.Contains(pos.Position))
                .ToList();
            return positionsPresentInTarget;
        }

        /// <summary>
        /// Selected positions at rackPosition first go through oldRack and then through newRack.
        /// For example, if A1 and A2 were selected there and the new rack has only A1, the result
        /// is the other selections plus A1.
        /// </summary>
        public static IEnumerable<HotelPosition> GetNewSelectionWhenChangingPlateType(
            IEnumerable<HotelPosition> currentSelection,
            RackPosition rackPosition,
            Rack oldRack,
            Rack newRack)
        {
            var newSelection = currentSelection.ToList();

            var selectionOnChangedRack = GetPositionsPresentInTarget(
                    newSelection.Where(pos => pos.GetRackPosition() == rackPosition),
                    oldRack)
                .ToList();

            var positionsStillInSelectionAfterPlateTypeChange = GetPositionsPresentInTarget(
                    selectionOnChangedRack,
                    newRack)
                .ToList();

            // The result is null only when no selected position at rackPosition existed on
            // oldRack; otherwise every selection at rackPosition is replaced by the surviving
            // ones, which are appended at the end.
            if (positionsStillInSelectionAfterPlateTypeChange.Any() ||
                positionsStillInSelectionAfterPlateTypeChange.Count != selectionOnChangedRack.Count)
            {
                newSelection = newSelection
                    .Where(pos => pos.GetRackPosition() != rackPosition)
                    .ToList();
                newSelection.AddRange(positionsStillInSelectionAfterPlateTypeChange);
                return newSelection;
            }

            return null;
        }

        public static IEnumerable<HotelPosition> GetHotelPositions(Rack rack, RackPosition rackPosition)
        {
            return GetHotelPositions(rack.RackDefinition, rackPosition);
        }

        /// <summary>
        /// One hotel position per vial in the definition, all at the same rackPosition, in
        /// definition order.
        /// </summary>
        public static IEnumerable<HotelPosition> GetHotelPositions(RackDefinition rack, RackPosition rackPosition)
        {
            return rack.Vials
                .Select(pos => new HotelPosition(rackPosition, pos.Position))
                .ToList();
        }
    }
}
