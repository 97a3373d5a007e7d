/*
 * Generic data contract pairing a value of type T with a Used flag; vials store concentration,
 * molecular weight and dilution this way.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity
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
