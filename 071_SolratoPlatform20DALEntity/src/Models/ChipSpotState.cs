namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Possible states for a chip spot (binding site or channel).
    /// </summary>
	public enum ChipSpotState : byte
    {
        /// <summary>
        /// Spot status not known.
        /// </summary>
	    None,
        /// <summary>
        /// Spot has never been used.
        /// </summary>
        Unused,
        /// <summary>
        /// Spot is currently active - ligand has been added and not deactivated.
        /// </summary>
        Active,
        /// <summary>
        /// Spot is used as reference spot.
        /// </summary>
        Reference,
        /// <summary>
        /// Spot has been activated and deactivated (but not had ligand added).
        /// </summary>
        ActivatedDeactivated,
        /// <summary>
        /// Unmodified gold.
        /// </summary>
        Unmodified,
        /// <summary>
        /// State not available (introduced in x530 for instruments that don't know the Unmodified state).
        /// </summary>
        Undefined,
        
        /// <summary>
        /// Only used for ChipHistory: This spot was unused when the docking was aborted.
        /// </summary>
        Aborted
    }
}
