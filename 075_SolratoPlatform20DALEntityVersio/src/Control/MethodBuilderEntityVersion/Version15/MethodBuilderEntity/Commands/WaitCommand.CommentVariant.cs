/*
 * Makes the wait-time variable flag a stored auto-property and adds a flag for enabling the flow
 * rate.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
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
