using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum PositioningDirection
    {
        /// <summary>
        /// The four corners are numbered 0 to 3 in declaration order. An unset field means
        /// BottomLeft.
        /// </summary>
        BottomLeft
        , TopLeft
        , BottomRight
        , TopRight
    }
}
