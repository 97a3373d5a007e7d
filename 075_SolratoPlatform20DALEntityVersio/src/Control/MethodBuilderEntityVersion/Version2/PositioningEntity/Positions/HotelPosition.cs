/*
 * Locates a vial by tray index, rack index and a row-and-column vial position.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions
{
    [DataContract]
    public class HotelPosition
    {
        #region Properties

        [DataMember]
        public int TrayIndex { get; set; }

        [DataMember]
        public int RackIndex { get; set; }

        /// <summary>
        /// Null unless assigned or read from data.
        /// </summary>
        [DataMember]
        public VialPosition Position { get; set; }

        #endregion
    }
}
