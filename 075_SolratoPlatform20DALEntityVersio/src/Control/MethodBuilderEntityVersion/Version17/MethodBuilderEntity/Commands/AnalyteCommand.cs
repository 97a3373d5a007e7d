/*
 * Defines the serialized contract for an injection-style command, covering injection type,
 * solution, concentration, dilution, molecular weight, mixing, stabilization, flow rate,
 * dissociation and contact times. Each of these is either overridden from BaseCommand or added
 * here with [DataMember]. The class is not sealed: GeneralCommand derives from it. Members marked
 * sealed override cannot be overridden again there, while plain overrides such as SolutionName,
 * Dilution or MixWellVolume still can.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Nullable, so it stays null when no value is set. Unlike Concentration and
        /// MolecularWeight, it comes from BaseCommand rather than being declared here.
        /// </summary>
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
        /// Written as Fraction, so the serialized name differs from the property name MixFraction.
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
