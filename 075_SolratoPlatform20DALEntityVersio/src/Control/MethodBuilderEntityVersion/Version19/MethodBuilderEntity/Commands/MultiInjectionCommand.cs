using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This command is used in SCK MultiInject to specify left and right flow cell injection properties
    /// </summary>
    [DataContract]
    public class MultiInjectionCommand : BaseCommand
    {
        /// <summary>
        /// These overrides still return false and drop values. They are declared again only to keep
        /// the members in this type's contract.
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public override bool IsContactTimeVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public override bool IsFlowRateVariable
        {
            get { return false; }
            set { }
        }

        [DataMember]
        public override bool IsSolutionVariable
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "SolutionNameFirst")]
        public override string SolutionName { get; set; }

    }
}
