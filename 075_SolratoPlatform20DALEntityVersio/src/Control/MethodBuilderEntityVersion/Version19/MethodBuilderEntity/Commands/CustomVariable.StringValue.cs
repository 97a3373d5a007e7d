/*
 * Data contract holding a custom variable's type together with its value, which is stored and
 * serialized as a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    [DataContract]
    public class CustomVariable
    {
        [DataMember]
        public CustomVariableType CustomVariableType { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
