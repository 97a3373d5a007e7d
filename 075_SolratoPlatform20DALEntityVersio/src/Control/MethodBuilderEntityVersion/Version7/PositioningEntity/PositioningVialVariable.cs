/*
 * A named vial variable whose Value is declared as object, so the serialized form records its
 * runtime type beside the separate int ValueType.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity
{
    [DataContract]
    public class PositioningVialVariable
    {
        [DataMember]
        public string Name { get; set; }
        
        [DataMember]
        public object Value { get; set; }
        
        [DataMember]
        public int ValueType { get; set; }
    }
}
