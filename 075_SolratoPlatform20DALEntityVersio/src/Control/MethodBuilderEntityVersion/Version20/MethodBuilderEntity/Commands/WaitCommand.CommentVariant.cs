/*
 * Wait command that keeps a variable wait time flag and its own flow-rate-enabled flag; WaitTime
 * itself comes from the base.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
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
