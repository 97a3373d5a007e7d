/*
 * Assigns an inject position to each row of the given cycles that has none, then rebuilds the
 * hotel's vial bookings from all rows. For each unplaced row it counts how many non-bottle rows
 * use each hotel position, limits the candidates to the tray of the cycle's locked row if there is
 * one, and picks the least used position. A row whose group has pooling enabled and allowed moves
 * instead to a position its group already uses. Finally the hotel is cleared and every row is
 * written back into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.Positioning {
  public sealed class InteractiveRunPositioner : IPositioner {
    public InteractiveRunPositioner(MultiNeedle needles) {
      Needles = needles ?? throw new ArgumentNullException(nameof(needles));
    }

    private MultiNeedle Needles { get; }

    public List<ErrorInfo> Position(List<PositioningCycle> cycles, Hotel hotel, PositioningSettings settings) {
      var hotelPositions = hotel.GetAllHotelRows(this.Needles).ToList();
      foreach (var cycle in cycles) {
        foreach (var row in cycle.Rows.Where(r => r.InjectPosition == null)) {
          // Recomputed for every row, so each assignment just made weighs on the next row's
          // choice.
          var currentAssignments = cycles.SelectMany(c => c.Rows).Where(r => r.InjectPosition != null && !r.InjectPosition.IsBottle).GroupBy(r => r.InjectPosition)
            .Select(pos => (Tubes: pos.Key, Count: pos.Count(), Group: pos.First().Group)).ToList();

          var positionedCount = currentAssignments.ToDictionary(a => a.Tubes, a => a.Count);

          // Taken from the last locked non-bottle row in this cycle; null when no row is locked.
          int? trayThatCycleIsLockedTo = cycle.Rows.Any(r => r.LockedPosition) ? cycle.Rows.LastOrDefault(r => r.LockedPosition && !r.InjectPosition.IsBottle)?.InjectPosition?.HotelPosition?.TrayIndex : null;

          var validHotelPositions = (trayThatCycleIsLockedTo.HasValue) ? hotelPositions.Where(p => p.DefiningPosition.TrayIndex == trayThatCycleIsLockedTo.Value) : hotelPositions; 

          // Positions no row uses count as 0. For example, counts A:2, B:0, C:1 give a minimum of
          // 0, so B is chosen below.
          positionedCount = validHotelPositions.ToDictionary(r => new InjectPosition(r.DefiningPosition), r => positionedCount.TryGetValue(r.DefiningPosition, out var c) ? c : 0);
          var minPosCount = validHotelPositions.Any() ? validHotelPositions.Min(p => positionedCount[p.DefiningPosition]) : 0;
          // Ties go to the earliest position in hotel row order.
          row.InjectPosition = validHotelPositions.First(p => positionedCount[p.DefiningPosition] == minPosCount).DefiningPosition;

          if (row.Group.PoolingEnabled && row.Group.PoolingAllowed) {
            var CanPoolWithPositions = cycles.SelectMany(c => c.Rows).Where(r => r != row && r.InjectPosition != null && !r.InjectPosition.IsBottle).GroupBy(r => r.InjectPosition)
              .Select(pos => (Tubes: pos.Key, Groups: pos.Select(p => p.Group).ToList())).SelectMany(a => a.Groups.Select(b => (Group: b, InjectPosition: a.Tubes)))
              .Where(a => a.Group == row.Group && (!trayThatCycleIsLockedTo.HasValue || a.InjectPosition.HotelPosition.TrayIndex == trayThatCycleIsLockedTo.Value)).Select(a => a.InjectPosition).ToList();
            // Takes the last matching position, in row order across all cycles.
            var firstOption = CanPoolWithPositions.LastOrDefault();
            if (firstOption != null) {
              row.InjectPosition = firstOption;
            }
          }
        }
      }

      // Clearing first keeps volumes and bookings from being added twice.
      hotel.ClearHotel();
      foreach (var row in cycles.SelectMany(c => c.Rows)) {
        this.PlaceRowInHotel(row, hotel);
      }
      return new List<ErrorInfo>();
    }

    private void PlaceRowInHotel(PositioningRow row, Hotel hotel) {
      if (row.InjectPosition?.IsBottle ?? false) { return; }
      var vialRackPosition = hotel[row.InjectPosition.HotelPosition.GetRackPosition()];
      var vialRow = vialRackPosition.GetVialRow(row.InjectPosition.HotelPosition.Position, this.Needles);

      // Rounded up, so a volume of 2.1 books 3.
      var roundedVolume = (int)Math.Ceiling(row.Volume.DoubleValue);

      for (var i = 0; i < row.Vials.Count; i++) {
        var mollerVial = row.Vials[i];

        var rackVial = vialRow.Vials[i];
        rackVial.IsBooked = true;
        // An empty vial gets its minimum volume plus this row's volume, e.g. 50 + 3 = 53, and a
        // second such row makes 56.
        rackVial.Volume = (rackVial.Volume == 0) ? (rackVial.MinVolume + roundedVolume) : (rackVial.Volume + roundedVolume);
        // The lock stays set once any row sharing the vial is locked.
        rackVial.IsLocked |= row.LockedPosition;

        rackVial.Group = row.Group;
        rackVial.VialContent = mollerVial;
      }
    }
  }
}
