namespace Solrato.Platform20.Common.Positioning.RackPositions {
    /// <summary>
    /// RackType marks _single sample_ rack types. Combo types must be coded as other logic.
    /// </summary>
    public enum RackType {
        /// <summary>
        /// Values go from 0 to 4; SampleAndReagent is a separate value, not a flag made of Sample
        /// and Reagent.
        /// </summary>
        None = 0, 
        Sample = 1, 
        Reagent = 2,
        SampleAndReagent = 3,
        ReagentStation = 4,
    }
}
