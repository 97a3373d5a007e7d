/*
 * Declares two byte-backed enums for method templates: an instrument type marked for data contract
 * serialization and a flags template type whose members are meant to be combined bitwise.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version1
{ 
    /// <summary>
    /// Byte-backed, so at most 256 members fit. Order fixes the numeric codes, and
    /// Solrato1NeedlePlus is 9.
    /// </summary>
    [DataContractAttribute(Namespace="")]
    public enum VersionedInstrumentType : byte
    {
        /// <summary>
        /// With EnumMember and no explicit Value, DataContractSerializer writes each member by its
        /// name, so renaming a member changes the serialized text.
        /// </summary>
        [EnumMember]Solrato8K,
		[EnumMember]SolratoT100,
		[EnumMember]SolratoT200,
		[EnumMember]SolratoS200,
		[EnumMember]Solrato8KPlus,
		[EnumMember]Prototype,
		[EnumMember]NotSupported,
		[EnumMember]Solrato1NeedleBase,
		[EnumMember]Solrato1NeedleMedium,
		[EnumMember]Solrato1NeedlePlus
     }

    // Bitmask 
    [Flags]
    public enum VersionedMethodTemplateType : Byte 
    {
        Mdl = 0x01,
        Immobilization = 0x02,
        MethodRun = 0x04,
        Tool = 0x08,
        /// <summary>
        /// Griffin's 9 is the bit pattern 0x01 | 0x08, the same as Mdl and Tool together, and
        /// InteractiveRun's 0x11 is Other plus Mdl, so a HasFlag test for Mdl also matches both.
        /// </summary>
        Griffin = 9,
        Other = 0x10,
        InteractiveRun = 0x11
    }
}
