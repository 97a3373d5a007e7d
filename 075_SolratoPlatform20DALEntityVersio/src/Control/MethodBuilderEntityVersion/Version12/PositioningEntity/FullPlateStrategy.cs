using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum FullPlateStrategy
    {
        /// <summary>
        /// ContinueWithSamePlatePositionInNextTray is 1. The 0 value,
        /// ContinueWithOtherPlateInSameTray, is what an unset field holds.
        /// </summary>
        ContinueWithOtherPlateInSameTray
        , ContinueWithSamePlatePositionInNextTray
    }
}
