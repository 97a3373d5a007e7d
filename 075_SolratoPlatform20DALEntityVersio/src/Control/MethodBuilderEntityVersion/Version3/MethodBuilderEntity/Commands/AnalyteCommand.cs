using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Represents an analyte command.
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
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the type of the solution.
        /// </summary>
        /// <value>
        /// The type of the solution.
        /// </value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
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
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position should be constant mix.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this position instance is constant mix; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public sealed override bool IsMix { get; set; }

        /// <summary>
        /// Gets or sets the mix well volume in µl.
        /// </summary>
        /// <value>
        /// The mix well volume.
        /// </value>
        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction.
        /// </summary>
        /// <value>
        /// The mix Fraction.
        /// </value>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        /// <summary>
        /// Gets or sets the stabilization time in seconds.
        /// </summary>
        /// <value>
        /// The Stabilization Time in seconds.
        /// </value>
        [DataMember]
        public override int StabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets the Flow Rate in ul/min.
        /// </summary>
        /// <value>
        /// Flow rate in ul/min.
        /// </value>
        [DataMember]
        public sealed override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the Dissociation Time.
        /// </summary>
        /// <value>
        /// The Dissociation Time.
        /// </value>
        [DataMember]
        public sealed override int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the Contact Time.
        /// </summary>
        /// <value>
        /// The Contact Time.
        /// </value>
        [DataMember]
        public sealed override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this position is variable.
        /// </summary>
        /// <value>
        /// True if the variable is variable; otherwise false.
        /// </value>
        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this command should use the predip position.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use predip position]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is mix solution variable].
        /// </summary>
        /// <value>
        /// true if [is mix solution variable]; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is mix fraction variable].
        /// </summary>
        /// <value>
        /// true if [is mix fraction variable]; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }
}
