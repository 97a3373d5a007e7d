using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Enhancement command. Solution, contact time and wait time use the "...First" names, while
    /// the flow rate and dissociation members keep their plain names.
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsSolutionVariableFirst")]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "SolutionNameFirst")]
        public override string SolutionName { get; set; }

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

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "WaitTimeFirst")]
        public override double WaitTime { get; set; }

        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int DissociationTime { get; set; }

        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }
}
