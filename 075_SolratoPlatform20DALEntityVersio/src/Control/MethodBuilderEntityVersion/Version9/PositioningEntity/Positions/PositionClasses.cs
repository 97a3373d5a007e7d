/*
 * Describes where a vial sits. VialPosition gives a row and a column, HotelPosition places it by
 * tray and rack index, and InjectPosition pairs such a hotel position with a Bottle.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.PositioningEntity.Positions
{
    // Version 9 contracts, the same as version 8 (the upgrade to 9 renames plate types and mix solutions only).
    [DataContract]
    public class HotelPosition
    {
        [DataMember]
        public int TrayIndex { get; set; }
        [DataMember]
        public int RackIndex { get; set; }
        [DataMember]
        public VialPosition Position { get; set; }
    }

    [DataContract]
    public class InjectPosition
    {
        [DataMember]
        public HotelPosition HotelPosition { get; set; }
        [DataMember]
        public Bottle Bottle { get; set; }
    }

    [DataContract]
    public class VialPosition
    {
        /// <summary>
        /// No range is enforced on Row and Column, or on the tray and rack indices.
        /// </summary>
        [DataMember]
        public int Row { get; set; }
        [DataMember]
        public int Column { get; set; }
    }
}
