/*
 * Stores a wait command: whether its wait time is variable and whether flow rate is enabled.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }
}
