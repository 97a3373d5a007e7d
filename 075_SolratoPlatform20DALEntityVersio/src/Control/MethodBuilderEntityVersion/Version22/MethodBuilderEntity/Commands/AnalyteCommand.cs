using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class represents analyte command.
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {

        #region Properties

        /// <summary>
        /// InjectionType per step
        /// <see cref="AnalyteCommand.InjectionType"/>
        /// </summary>
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solution variable.
        /// <see cref="AnalyteCommand.IsSolutionVariable"/>
        /// </summary>
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the solution.
        /// <see cref="AnalyteCommand.SolutionName"/>
        /// </summary>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// <see cref="MethodBuilderEntity.IsConcentrationVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// <see cref="MethodBuilderEntity.Concentration"/>
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dilution variable.
        /// <see cref="AnalyteCommand.IsDilutionVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the dilution.
        /// </summary>
        [DataMember]
        public override double? Dilution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is molecular weight variable.
        /// <see cref="AnalyteCommand.IsMolecularWeightVariable"/>
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is mix.
        /// <see cref="AnalyteCommand.IsMix"/>
        /// </summary>
        [DataMember]
        public sealed override bool IsMix { get; set; }

        /// <summary>
        /// Base volume in wells used for mixing to avoid confusion with the final volume, expressed in µl
        /// <see cref="AnalyteCommand.MixWellVolume"/>
        /// </summary>
        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// Gets or sets the mix fraction
        /// <see cref="AnalyteCommand.MixFraction"/>
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        /// <summary>
        /// Stabilization period
        /// <see cref="AnalyteCommand.StabilizationPeriod"/>
        /// </summary>
        [DataMember]
        public override int StabilizationPeriod { get; set; }

        /// <summary>
        /// Check if variable stabilization period is checked
        /// <see cref="AnalyteCommand.IsStabilizationPeriod"/>
        /// </summary>
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        /// <summary>
        /// Gets or sets the flow rate
        /// <see cref="AnalyteCommand.FlowRate"/>
        /// </summary>
        [DataMember]
        public sealed override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is flow rate variable.
        /// <see cref="AnalyteCommand.IsFlowRateVariable"/>
        /// </summary>
        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time
        /// <see cref="AnalyteCommand.DissociationTime"/>
        /// </summary>
        [DataMember]
        public sealed override int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dissociation time variable.
        /// <see cref="AnalyteCommand.IsDissociationTimeVariable"/>
        /// </summary>
        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time
        /// <see cref="AnalyteCommand.ContactTime"/>
        /// </summary>
        [DataMember]
        public sealed override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is contact time variable.
        /// <see cref="AnalyteCommand.IsContactTimeVariable"/>
        /// </summary>
        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use predip position].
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
        ///   <c>true</c> if [is mix solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is mix fraction variable].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is mix fraction variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsMixFractionVariable { get; set; }

        #endregion

    }
}
