/*
 * Named value stored as object, with its type kept as a plain int, unlike CustomVariable, which
 * uses VariableValueType.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity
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
