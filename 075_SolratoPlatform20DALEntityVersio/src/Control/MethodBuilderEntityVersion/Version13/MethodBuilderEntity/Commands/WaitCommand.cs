/*
 * Declares the serializable wait command. It overrides only the wait-time variable flag and adds
 * its own flow-rate-enabled flag, and both are data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable
        {
            get;
            set;
        }


        [DataMember]
        public bool IsFlowRateEnabled
        {
            get;
            set;
        }
    }
}
