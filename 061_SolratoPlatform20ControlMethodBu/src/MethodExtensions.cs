using System;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    /// <summary>
    /// Method queries the method builder views use.
    /// </summary>
    public static class MethodExtensions
    {
        /// <summary>
        /// The unit set for the command type; molar when none is set.
        /// </summary>
        public static ConcentrationUnit GetConcentrationUnitForCommand(this Method method, CommandType commandType)
        {
            return method.ConcentrationUnitSettings.FirstOrDefault(s => s.CommandType == commandType)?.ConcentrationUnitType ?? ConcentrationUnit.M;
        }

        /// <summary>
        /// The highest channel number of the method's channel selections.
        /// </summary>
        public static int CalculateMaxChannelNumber(this Method method)
        {
            return method.ChannelSelections.Select(c => c.ChannelNumber).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// Tray and rack index of the given rack in the hotel.
        /// </summary>
        public static RackPosition GetRackPosition(this Hotel hotel, Rack rack)
        {
            for (var trayIndex = 0; trayIndex < hotel.Trays.Count; trayIndex++)
            {
                for (var rackIndex = 0; rackIndex < hotel.Trays[trayIndex].Count; rackIndex++)
                {
                    if (ReferenceEquals(hotel.Trays[trayIndex][rackIndex], rack))
                    {
                        return new RackPosition(trayIndex, rackIndex);
                    }
                }
            }

            throw new ArgumentException("The rack is not in the hotel", nameof(rack));
        }
    }
}
