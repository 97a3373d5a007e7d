using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Racks and needle rows of the hotel by position.
    /// </summary>
    public partial class Hotel
    {
        public Rack this[RackPosition position] => Trays[position.Tray][position.Rack];

        /// <summary>
        /// Every needle row of every rack, tray by tray and rack by rack.
        /// </summary>
        public IEnumerable<HotelPositionRow> GetAllHotelRows(MultiNeedle needles)
        {
            return Trays.SelectMany((tray, trayIndex) => tray.SelectMany((rack, rackIndex) => rack.GetHotelPositionRows(needles, new RackPosition(trayIndex, rackIndex))));
        }

        /// <summary>
        /// Empties and unbooks every vial of every rack.
        /// </summary>
        public void ClearHotel()
        {
            foreach (Vial vial in Trays.SelectMany(t => t).SelectMany(r => r.Vials))
            {
                vial.Clear();
            }
        }
    }
}
