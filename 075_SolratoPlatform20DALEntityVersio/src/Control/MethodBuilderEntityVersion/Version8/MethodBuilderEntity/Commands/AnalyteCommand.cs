/*
 * Data contract for an analyte command in a version 8 cycle template. It carries the injection
 * type, solution, concentration, dilution, molecular weight, mixing, stabilization, flow, contact
 * and dissociation settings, most of them paired with a flag that says whether the value varies.
 * The class is not sealed because GeneralCommand derives from it, and members marked sealed
 * override cannot be overridden again there.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
{
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        [DataMember]
        public override sealed bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Nullable, so an unset value stays null instead of zero; Dilution and MolecularWeight
        /// follow the same rule.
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

        /// <summary>
        /// Sealed here, so IsMix and the other sealed overrides keep this storage in every
        /// subclass.
        /// </summary>
        [DataMember]
        public override sealed bool IsMix { get; set; }

        [DataMember]
        public override int MixWellVolume { get; set; }
        
        /// <summary>
        /// Serialized under the name Fraction; existing data must use that element name for
        /// MixFraction to be read.
        /// </summary>
        [DataMember(Name="Fraction")]
        public override sealed int MixFraction { get; set; }

        [DataMember]
        public override int StabilizationPeriod { get; set; }

        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        [DataMember]
        public override sealed int FlowRate { get; set; }

        [DataMember]
        public override sealed bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override sealed int DissociationTime { get; set; }

        [DataMember]
        public override sealed bool IsDissociationTimeVariable { get; set; }

        [DataMember]
        public override sealed int ContactTime { get; set; }
        
        [DataMember]
        public override sealed bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }
}
