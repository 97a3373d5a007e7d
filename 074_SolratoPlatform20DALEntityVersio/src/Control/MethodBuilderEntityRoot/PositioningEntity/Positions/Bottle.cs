namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity.Positions
{
    /// <summary>
    /// Types of bottles that can be used
    /// </summary>
    public enum Bottle
    {
        /// <summary>
        /// For use in AbstractPredip - no bottle needed
        /// </summary>
        None,

        /// <summary>
        /// Water
        /// </summary>
        Water,

        /// <summary>
        /// Buffer
        /// </summary>
        Buffer,

        /// <summary>
        /// Custom Reagent - used with Solrato X10 User-defined Buffers
        /// </summary>
        CustomReagent,

        /// <summary>
        /// Special case - there is no viable position to put a predip/washtilup, but the bottle has been set, as it is relevant for comparison
        /// </summary>
        NoViablePosition
    }
}
