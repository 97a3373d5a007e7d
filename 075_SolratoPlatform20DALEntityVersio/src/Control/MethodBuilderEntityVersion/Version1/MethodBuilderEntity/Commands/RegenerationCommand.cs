using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
    /// The regeneration command.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use [predip position].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is solution variable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the contact time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the contact time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is viscous.
        /// </summary>
        /// <value>
        /// <c>true</c> if the solution is viscous; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsHighViscosity { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> the flow rate is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
