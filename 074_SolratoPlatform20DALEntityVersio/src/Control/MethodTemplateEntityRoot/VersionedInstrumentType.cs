/*
 * Instrument types stored in a byte and serialized by member name through EnumMember, with an
 * empty contract namespace. Numeric values follow declaration order from zero to nine, so
 * inserting a member shifts the value of every later one.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot
{
    using System;
    using System.Runtime.Serialization;
    
    [DataContract(Namespace = "")]
    public enum VersionedInstrumentType : byte
    {
        [EnumMember] 
        Solrato8K, 
        [EnumMember] 
        SolratoT100, 
        [EnumMember] 
        SolratoT200,
        [EnumMember]
        SolratoS200,
        [EnumMember]
        Solrato8KPlus,
        [EnumMember]
        Prototype,
        [EnumMember]
        NotSupported,
        [EnumMember]
        Solrato1K,
        [EnumMember]
        Solrato1KPlus,
        [EnumMember]
        Solrato1SPlus
    }
}
