/*
 * Defines a serializable wait command whose wait-time variability override and its own flow-rate
 * switch are data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember] public bool IsFlowRateEnabled { get; set; }
    }
}
