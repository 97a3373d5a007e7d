/*
 * Generic value paired with a Used flag, so a value can be stored while marked unused;
 * PositioningVial uses it with double?.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PositioningValue<T>
    {
        [DataMember]
        public bool Used { get; set; }

        [DataMember]
        public T Value { get; set; }
        
    }
}
