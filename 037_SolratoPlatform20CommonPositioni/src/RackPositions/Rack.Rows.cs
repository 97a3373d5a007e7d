using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    /// <summary>
    /// The rack's positions as rows of vials under the needles.
    /// </summary>
    public partial class Rack
    {
        /// <summary>
        /// Number of positions the needles can start at: one per positioning defining vial.
        /// </summary>
        public int PositionCount => PositioningDefiningVials.Count;

        /// <summary>
        /// The vials under the needles when the first needle is at the position; a default row
        /// (no vials) when the needles do not all meet a vial there.
        /// </summary>
        public VialRow GetVialRow(VialPosition position, MultiNeedle needles)
        {
            return TryGetVialsAffectedByNeedles(position.ToString(), needles, out Vial[] vials) ? new VialRow(vials) : default(VialRow);
        }

        public IEnumerable<VialRow> GetVialRows(MultiNeedle needles)
        {
            return PositioningDefiningVials.Select(v => GetVialRow(v.Position, needles)).Where(r => r.Vials != null).ToList();
        }

        public HotelPositionRow GetHotelPositionRow(VialPosition position, MultiNeedle needles, RackPosition rackPosition)
        {
            VialRow row = GetVialRow(position, needles);
            return row.Vials == null ? HotelPositionRow.Empty : ToHotelPositionRow(row, rackPosition);
        }

        public IEnumerable<HotelPositionRow> GetHotelPositionRows(MultiNeedle needles, RackPosition rackPosition)
        {
            return GetVialRows(needles).Select(r => ToHotelPositionRow(r, rackPosition)).ToList();
        }

        private static HotelPositionRow ToHotelPositionRow(VialRow row, RackPosition rackPosition)
        {
            return new HotelPositionRow(row.Vials.Select(v => new HotelPosition(rackPosition, v.Position)));
        }
    }
}
