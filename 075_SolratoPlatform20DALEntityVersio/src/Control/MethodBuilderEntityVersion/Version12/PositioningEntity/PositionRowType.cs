using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum PositionRowType
    {
        /// <summary>
        /// There are six rows, Predip 0 to PredipMixSolution 5, with Injection 3. Any additions
        /// must come after PredipMixSolution.
        /// </summary>
        Predip
        , MixSolution
        , MixPosition
        , Injection
        , FlankingInjection
        , PredipMixSolution
    }
}
