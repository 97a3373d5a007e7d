/*
 * Extends a method with a stored chip name and a custom mode flag. Method lists this type as a
 * known type, so it can be read back wherever a Method is declared.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public class ImmobilizationMethod: Method
    {
        [DataMember]
        public string StoredChip { get; set; }

        [DataMember]
        public bool IsCustomMode { get; set; }
    }
}
