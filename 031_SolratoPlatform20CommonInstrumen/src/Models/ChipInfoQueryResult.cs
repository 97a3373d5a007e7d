using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Instrument.Models
{
    /// <summary>
    /// One flow cell's spot and its immobilization run; either may be null.
    /// </summary>
    public class ChipInfoQueryResult
    {
        /// <summary>
        /// Chip Spot
        /// </summary>
        public ChipSpot ChipSpot { get; set; }

        /// <summary>
        /// Run
        /// </summary>
        public Run Run { get; set; }
    }
}
