using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents the wait command that has the function to add a pause in the method.
    /// </summary>
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the fluidic cartridge will pump something during the wait (mimic a channel wash).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this pump action is enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }
}
