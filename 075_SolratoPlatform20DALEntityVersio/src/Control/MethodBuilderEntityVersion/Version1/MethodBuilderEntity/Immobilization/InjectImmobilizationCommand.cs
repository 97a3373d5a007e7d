using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Immobilization
{
    /// <summary>
    /// The inject command entity for immobilization method.
    /// </summary>
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mix.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is mix; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the solution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the molecular weight is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the [baseline report point].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [baseline report point]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
