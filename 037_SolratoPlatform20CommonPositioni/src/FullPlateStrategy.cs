namespace Solrato.Platform20.Common.Positioning {
    /// <summary>
    /// Strategy used when the plate is full
    /// </summary>
    public enum FullPlateStrategy { 
        /// <summary>
        /// Try to position the run on the free positions on net plate in the same tray
        /// </summary>
        ContinueWithOtherPlateInSameTray,
        /// <summary>
        /// Place the run in a tray below the one with the full plate
        /// </summary>
        ContinueWithSamePlatePositionInNextTray,
    }
}
