/*
 * Row and column of a vial within a rack; the class sets no range or starting index for either.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions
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
