using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum PositioningDirection
    {
        /// <summary>
        /// BottomLeft is 0, TopLeft 1, BottomRight 2 and TopRight 3. An unset field means
        /// BottomLeft.
        /// </summary>
        BottomLeft
        , TopLeft
        , BottomRight
        , TopRight
    }
}
