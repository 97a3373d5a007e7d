namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    /// <summary>
    /// Different types of positioning groups
    /// </summary>
    public enum PositionRowType
    {
        /// <summary>
        /// Predip
        /// </summary>
        Predip,

        /// <summary>
        /// Mix solution
        /// </summary>
        MixSolution,

        /// <summary>
        /// Mix position
        /// </summary>
        MixPosition,

        /// <summary>
        /// Injection
        /// </summary>
        Injection,

        /// <summary>
        /// Flanking injection
        /// </summary>
        FlankingInjection,

        /// <summary>
        /// PredipMixSolution
        /// </summary>
        PredipMixSolution
    }
}
