using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
	/// The wait command.
	/// </summary>
	[DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether the wait time is variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the wait time is variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is flow rate enabled]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }
}
