/*
 * Holds the serialized settings of an analyte injection: injection type, solution, concentration,
 * dilution, molecular weight, mix options, stabilization period, flow rate, contact and
 * dissociation times, most paired with a flag marking them variable. GeneralCommand derives from
 * this class and adds nothing, so it serializes these same members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity.Commands
{
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Sealed overrides here and below stop GeneralCommand from overriding these members again;
        /// the unsealed ones, such as SolutionName, may still be overridden.
        /// </summary>
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Null when no concentration is stored; Dilution and MolecularWeight are nullable by the
        /// same rule.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public override double? Dilution { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public sealed override bool IsMix { get; set; }

        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// Stored under the name Fraction, so renaming MixFraction leaves saved data unchanged,
        /// while editing Name breaks loading of existing data.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        [DataMember]
        public override int StabilizationPeriod { get; set; }

        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        [DataMember]
        public sealed override int FlowRate { get; set; }

        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public sealed override int DissociationTime { get; set; }

        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public sealed override int ContactTime { get; set; }

        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }
}
