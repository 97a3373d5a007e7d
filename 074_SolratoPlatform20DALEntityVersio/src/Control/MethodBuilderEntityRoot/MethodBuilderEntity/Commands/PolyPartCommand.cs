/*
 * Describes one injection part of a multi-part command: which lettered part, its display name and
 * the total part count. It also holds solution, concentration, molecular weight, contact time and
 * predip settings. Overridden members are marked as data members here, and Concentration and
 * MolecularWeight are new nullable values.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }

        [DataMember]
        public int NumberOfInjectionParts { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Unlike DualPartCommand, this type overrides IsDilutionVariable as a data member; it
        /// overrides IsFlowRateVariable but not FlowRate.
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
        
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
