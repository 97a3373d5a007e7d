namespace InstrumentSimulator.Model
{
    /// <summary>
    /// Class to hold chip state for the simulator
    /// </summary>
    public class ChipModel
    {
        /// <summary>
        /// A new chip starts docked with its hatch closed; Id, ChipType, Name and LotNr stay null
        /// until set, so readers must allow for null strings.
        /// </summary>
        public ChipModel()
        {
            IsDocked = true;
            IsHatchOpen = false;
        }

        /// <summary>
        /// Dock state for the chip ( true = placed in dock, false = removed from dock )
        /// </summary>
        public bool IsDocked { get; set; }

        /// <summary>
        /// Hatch state for the chip ( true = hatch has been opened, false = hatch is closed )
        /// </summary>
        public bool IsHatchOpen { get; set; }

        /// <summary>
        /// Value of chip bar code ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Chip type for the simulated chip
        /// </summary>
        public string ChipType { get; set; }
        /// <summary>
        /// Name field values for the simulated chip
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Lot number for the simulated chip
        /// </summary>
        public string LotNr { get; set; }
    }
}
