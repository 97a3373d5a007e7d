using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents a RegenerationCommand.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a value indicating whether this command uses predip.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [solution variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the type of the solution.
        /// </summary>
        /// <value>
        /// The type of the solution.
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
        /// Gets or sets a value indicating whether [contact time variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contact time variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [high viscosity].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [high viscosity]; otherwise, <c>false</c>.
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
        /// Gets or sets a value indicating whether [flow rate variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [flow rate variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
