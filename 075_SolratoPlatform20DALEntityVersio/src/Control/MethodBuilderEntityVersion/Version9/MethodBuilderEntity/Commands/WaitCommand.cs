using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.Commands
{
    /// <summary>
    /// A wait command that is used to instruct the platform how to execute a wait command.
    /// </summary>
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// Is wait time variable
        /// </summary>
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        /// <summary>
        /// Is flow rate enabled
        /// </summary>
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }
}
