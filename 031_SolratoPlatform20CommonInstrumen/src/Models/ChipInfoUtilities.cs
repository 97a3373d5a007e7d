using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Instrument.Models
{
    /// <summary>
    /// Chip info utilities
    /// </summary>
    public static class ChipInfoUtilities
    {
        /// <summary>
        /// Obtain the Ligand name from the current chip spot state
        /// </summary>
        public static string LigandNameFromChipSpotState(ChipSpotState chipSpotState, string ligandName)
        {
            // Any state other than the two handled ones yields an empty label.
            var ligandValue = string.Empty;
            switch (chipSpotState)
            {
                case ChipSpotState.Active:
                    // Passes the given name through as is, so a null name gives a null label.
                    ligandValue = ligandName;
                    break;
                case ChipSpotState.ActivatedDeactivated:
                    ligandValue = "Act/deact";
                    break;
            }

            return ligandValue;
        }
    }
}
