/*
 * Describes the data contract for an injection command. It covers injection type, solution,
 * concentration, dilution, molecular weight, mixing, stabilization, flow, contact and dissociation
 * settings, most paired with a matching variable flag. Many overrides are sealed, so subclasses
 * such as the general command inherit them unchanged and cannot redefine them, while the class
 * itself stays open for derivation.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version21.MethodBuilderEntity.Commands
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

        /// <summary>
        /// Nullable, so a concentration that was never set is stored as nil rather than as zero;
        /// molecular weight below works the same way.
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
        /// Persisted under the element name Fraction; renaming the property is harmless, but
        /// changing the Name value breaks reading existing data.
        /// </summary>
        [DataMember(Name = "Fraction")]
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
