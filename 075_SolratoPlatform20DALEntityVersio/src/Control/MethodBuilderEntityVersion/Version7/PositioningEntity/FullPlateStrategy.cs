using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum FullPlateStrategy
    {
        /// <summary>
        /// ContinueWithOtherPlateInSameTray is 0 and is what an unset field holds. The other member
        /// is 1.
        /// </summary>
        ContinueWithOtherPlateInSameTray
        , ContinueWithSamePlatePositionInNextTray
    }
}
