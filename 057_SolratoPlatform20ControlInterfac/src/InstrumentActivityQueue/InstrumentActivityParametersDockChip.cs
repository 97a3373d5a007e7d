/*
 * Chip details for a docking activity; ChipId is optional.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersDockChip
    {
        public string ChipType { get; set; }
        public string ChipName { get; set; }
        public string LotNumber { get; set; }
        public string Comments { get; set; }
        public Guid? ChipId { get; set; }

        public InstrumentActivityParametersDockChip()
        {
            // StartStandby defaults to true; object initializers run after the constructor and can
            // still set it to false.
            StartStandby = true;
        }

        public bool StartStandby { get; set; }
    }
}
