using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Specifies a command that exposes properties representing analyte characteristics or a command that exposes properties representing a mix procedure.
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the type of the injection.
        /// </summary>
        /// <value>
        /// The type of the injection.
        /// </value>
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the solution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override sealed bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// </summary>
        /// <value>
        /// The name of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the concentration is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the concentration is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dilution is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the dilution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the dilution.
        /// </summary>
        /// <value>
        /// The dilution.
        /// </value>
        [DataMember]
        public override double Dilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the molecular weight is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the molecular weight is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is mixed.
        /// </summary>
        /// <value>
        /// <c>true</c> the solution is mixed; otherwise, not.
        /// </value>
        [DataMember]
        public override sealed bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets the volume of one mixing well.
        /// </summary>
        /// <value>
        /// The volume of one mixing well.
        /// </value>
        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix fraction.
        /// </value>
        [DataMember(Name = "Fraction")]
        public override sealed int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the stabilization period.
        /// </summary>
        /// <value>
        /// The stabilization period.
        /// </value>
        [DataMember]
        public override int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stabilization period is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the stabilization period is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets the flow rate.
        /// </summary>
        /// <value>
        /// The flow rate.
        /// </value>
        [DataMember]
        public override sealed int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the flow rate is variable.
        /// </summary>
        /// <value>
        ///   <c>true</c> the flow rate is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override sealed bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time.
        /// </summary>
        /// <value>
        /// The dissociation time.
        /// </value>
        [DataMember]
        public override sealed int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the dissociation time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the dissociation time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override sealed bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time.
        /// </summary>
        /// <value>
        /// The contact time.
        /// </value>
        [DataMember]
        public override sealed int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the contact time is variable.
        /// </summary>
        /// <value>
        /// <c>true</c> the contact time is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override sealed bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use [predip position].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the solution is variable for the mix procedure.
        /// </summary>
        /// <value>
        /// <c>true</c> the mix solution is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the fraction is variable for the mix procedure.
        /// </summary>
        /// <value>
        /// <c>true</c> the mix fraction is variable; otherwise, not.
        /// </value>
        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }
}
