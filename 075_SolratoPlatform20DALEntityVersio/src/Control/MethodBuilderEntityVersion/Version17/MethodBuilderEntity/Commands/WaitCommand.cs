/*
 * Sealed command contract that serializes the wait-time variable flag from BaseCommand and a new
 * IsFlowRateEnabled flag, which defaults to false.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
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
