/*
 * Data contract for a vial's row and column; neither value is range checked, so negatives are
 * stored as given.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions
{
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
