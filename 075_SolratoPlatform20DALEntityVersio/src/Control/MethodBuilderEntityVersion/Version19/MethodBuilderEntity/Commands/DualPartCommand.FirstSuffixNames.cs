using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// One injection part of a dual command. The "...First" names must stay as written for reading
    /// existing files.
    /// </summary>
    [DataContract]
    public sealed class DualPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }
        
        /// <summary>
        /// Gets or sets the planned number of dual parts (injections) for the inject dual command.
        /// </summary>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
        
        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "SolutionNameFirst")]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsSolutionVariableFirst")]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "ContactTimeFirst")]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsContactTimeVariableFirst")]
        public override bool IsContactTimeVariable { get; set; }

    }
}
