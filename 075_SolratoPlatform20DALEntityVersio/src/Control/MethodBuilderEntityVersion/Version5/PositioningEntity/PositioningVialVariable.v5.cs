/*
 * A named variable value for a positioning vial; Value is typed object, with ValueType an int code
 * beside it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity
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
