/*
 * Data contract for the version 17 analyte command, adding an injection type to BaseCommand and
 * serializing its solution, concentration, dilution, molecular weight, mixing, stabilization,
 * flow, dissociation and contact settings. The class is open for inheritance, and GeneralCommand
 * derives from it without changes.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"AnalyteCommand")]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember(IsRequired = false)]
        public InjectionType InjectionType { get; set; }

        #region Overrides

        /// <summary>
        /// Sealed override: derived commands such as GeneralCommand cannot redeclare this member,
        /// so its contract entry is fixed here; the other sealed overrides below work the same way.
        /// </summary>
        [DataMember(IsRequired = false)]
        public override sealed bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get; set; }
        /// <summary>
        /// Concentration and MolecularWeight are new nullable properties of this class, not
        /// overrides, and stay null when absent; Dilution, by contrast, overrides a nullable base
        /// property.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Concentration { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsDilutionVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override double? Dilution { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember(IsRequired = false)]
        public override sealed bool IsMix { get; set; }
        /// <summary>
        /// The explicit name equals the property name, so it only matters if the property is
        /// renamed, keeping the stored element name the same.
        /// </summary>
        [DataMember(Name = "MixWellVolume")]
        public override int MixWellVolume { get; set; }
        /// <summary>
        /// MixFraction is stored as Fraction in the data.
        /// </summary>
        [DataMember(Name = "Fraction", IsRequired = false)]
        public override sealed int MixFraction { get; set; }
        [DataMember(IsRequired = false)]
        public override int StabilizationPeriod { get; set; }
        [DataMember(IsRequired = false)]
        public override bool IsStabilizationPeriod { get; set; }

        [DataMember]
        public override sealed int FlowRate { get; set; }
        [DataMember(IsRequired = false)]
        public override sealed bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override sealed int DissociationTime { get; set; }
        [DataMember(IsRequired = false)]
        public override sealed bool IsDissociationTimeVariable { get; set; }
        [DataMember]
        public override sealed int ContactTime { get; set; }
        [DataMember(IsRequired = false)]
        public override sealed bool IsContactTimeVariable { get; set; }
        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMixSolutionVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMixFractionVariable { get; set; }

        #endregion Overrides
    }
}
