/*
 * Holds a hotel position and a list of per-channel cycle data behind get-only properties; the list
 * is stored by reference, so changes the caller makes to it later are visible here.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class AprogGenerationInteractiveRunParameters
    {
        public HotelPosition HotelPosition { get; }
        public List<ICommandChannelCycleData> CommandChannelCycleDataList { get; }

        public AprogGenerationInteractiveRunParameters(HotelPosition hotelPosition, List<ICommandChannelCycleData> commandCommandChannelCycleDataListCycleDataList)
        {
            HotelPosition = hotelPosition;
            CommandChannelCycleDataList = commandCommandChannelCycleDataListCycleDataList;
        }
    }
}
