/*
 * Wait command data contract that overrides only the wait time variable flag and adds a flag for
 * whether the flow rate is enabled.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }
}
