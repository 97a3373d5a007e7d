namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    /// <summary>
    /// Strategy to be used when a plate becomes full (no space for any further solutions)
    /// </summary>
    public enum FullPlateStrategy
    {
        /// <summary>
        /// Just continue to use other plates in the same tray
        /// </summary>
        ContinueWithOtherPlateInSameTray,

        /// <summary>
        /// Put the next plate in another tray at the same position
        /// </summary>
        ContinueWithSamePlatePositionInNextTray
    }
}
