/*
 * Declares the version 1 position contracts. A VialPosition gives a row and column, and a
 * HotelPosition places it at a tray index and a rack index. An InjectPosition pairs a hotel
 * position with a Bottle.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.PositioningEntity.Positions
{
    // Version 1 position contracts, the same as version 2.
    [DataContract]
    public class HotelPosition
    {
        #region Properties
        [DataMember]
        public int TrayIndex { get; set; }
        [DataMember]
        public int RackIndex { get; set; }
        [DataMember]
        public VialPosition Position { get; set; }
        #endregion
    }

    [DataContract]
    public class InjectPosition
    {
        #region Properties
        /// <summary>
        /// The hotel position and the Bottle are separate members, and nothing here requires either
        /// one to be set.
        /// </summary>
        [DataMember]
        public HotelPosition HotelPosition { get; set; }
        [DataMember]
        public Bottle Bottle { get; set; }
        #endregion
    }

    [DataContract]
    public class VialPosition
    {
        #region Members
        [DataMember]
        public int Row { get; set; }
        [DataMember]
        public int Column { get; set; }
        #endregion
    }
}
