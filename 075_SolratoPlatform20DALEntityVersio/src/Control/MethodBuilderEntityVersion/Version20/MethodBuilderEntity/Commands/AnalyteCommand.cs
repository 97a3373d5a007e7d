/*
 * Analyte injection command stored by data contract, holding solution, concentration, dilution,
 * molecular weight, mix, stabilization, flow, contact and dissociation settings with their
 * variability flags. Unlike most commands here it is not sealed; GeneralCommand derives from it
 * unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        /// <summary>
        /// Sealed override: classes deriving from this one, such as GeneralCommand, cannot override
        /// this flag again; the same holds for every member marked sealed below.
        /// </summary>
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public Nullable<double> Concentration { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Overrides a nullable member of BaseCommand, so null stands apart from a dilution of
        /// zero.
        /// </summary>
        [DataMember]
        public override Nullable<double> Dilution { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public Nullable<double> MolecularWeight { get; set; }

        [DataMember]
        public sealed override bool IsMix { get; set; }

        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// Saved under the element name Fraction rather than MixFraction.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        /// <summary>
        /// Paired with IsStabilizationPeriod below; the two are stored as separate members.
        /// </summary>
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
