/*
 * A row and column pair. No range is checked, so any int values, including negatives, are
 * accepted.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity.Positions
{
    [DataContract]
    public class VialPosition
    {
        [DataMember]
        public int Row { get; set; }

        [DataMember]
        public int Column { get; set; }
    }
}
