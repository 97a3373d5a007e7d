/*
 * Declares the version 16 wait and wash commands on BaseCommand. Wait stores its variable flag and
 * a flow rate switch, and wash stores its solution name and flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity.Commands
{
    // Version 16 wait and wash commands, the same contracts as versions 15 and 17.
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }
        /// <summary>
        /// Declared here, not an override of a base member.
        /// </summary>
        [DataMember] public bool IsFlowRateEnabled { get; set; }
    }

    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
