/*
 * Data contract locating an injection by a hotel position and a bottle; either may be null, since
 * nothing here sets them.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions
{
    [DataContract]
    public class InjectPosition
    {
        #region Properties

        [DataMember]
        public HotelPosition HotelPosition { get; set; }

        [DataMember]
        public Bottle Bottle { get; set; }

        #endregion
    }
}
