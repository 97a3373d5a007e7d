namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum PositionRowType
    {
        /// <summary>
        /// There are five rows, Predip 0 to FlankingInjection 4, with Injection 3. Additions go
        /// after FlankingInjection.
        /// </summary>
        Predip
        , MixSolution
        , MixPosition
        , Injection
        , FlankingInjection
    }
}
