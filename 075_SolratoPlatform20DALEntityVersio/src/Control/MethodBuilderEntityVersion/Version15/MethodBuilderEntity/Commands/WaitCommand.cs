/*
 * Defines a wait command that, unlike the base, stores whether its wait time is variable, and adds
 * a flow-rate flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember] public bool IsFlowRateEnabled { get; set; }
    }
}
