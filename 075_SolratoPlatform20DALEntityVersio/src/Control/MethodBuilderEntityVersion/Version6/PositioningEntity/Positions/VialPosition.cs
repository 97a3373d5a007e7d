/*
 * Serializable row and column pair. The code sets no range or base for either index.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions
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
