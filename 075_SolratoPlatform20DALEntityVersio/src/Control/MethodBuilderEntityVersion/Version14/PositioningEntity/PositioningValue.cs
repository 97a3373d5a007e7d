/*
 * Pairs a value of any type with a flag that says whether the value is used.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity
{
    [DataContract]
    public class PositioningValue<T>
    {
        [DataMember]
        public bool Used { get; set; }

        [DataMember]
        public T Value { get; set; }
    }
}
