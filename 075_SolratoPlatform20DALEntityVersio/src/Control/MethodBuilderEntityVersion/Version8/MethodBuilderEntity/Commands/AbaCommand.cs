/*
 * Data contract for the Aba command type in a version 8 cycle template. It holds the analyte and
 * flanking solution names, the flow rate, the contact times, concentration and molecular weight,
 * and a flag for each that marks the value as variable. Every property is a DataMember, and most
 * override BaseCommand members, so the serializer reads and writes them by name.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Serialized under the name PositioningGroup rather than the property name, so stored data
        /// must use that element name.
        /// </summary>
        [DataMember(Name="PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// This is Analyte concentration, not flanking solution.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// This is Analyte MW, not flanking solution.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Stored as PreAnalyteContactTime. Renaming the property leaves the stored form unchanged,
        /// but changing this Name would leave existing stored values unread.
        /// </summary>
        [DataMember(Name="PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

    }
}
