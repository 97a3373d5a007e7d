using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum PositionRowType
    {
        /// <summary>
        /// Predip is 0 and PredipMixSolution is 5. A new row type must go after PredipMixSolution
        /// to keep these values.
        /// </summary>
        Predip
        , MixSolution
        , MixPosition
        , Injection
        , FlankingInjection
        , PredipMixSolution
    }
}
