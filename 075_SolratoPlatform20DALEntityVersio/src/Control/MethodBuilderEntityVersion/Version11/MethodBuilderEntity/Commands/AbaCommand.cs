/*
 * Command entity that overrides the BaseCommand members it uses with DataMember auto-properties,
 * so each value is written under this command's contract. It adds its own nullable concentration
 * and molecular weight and a flanking positioning group. Besides the main solution it holds a
 * flanking solution and a flanking contact time, each with its own variable flag.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Commands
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
        /// Serialized under the member name PositioningGroup, so stored data with that name maps to
        /// FlankingSolutionGroup. Changing the Name string would stop earlier data from loading
        /// into this property.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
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
        /// Nullable, so an unset concentration stays null instead of becoming zero, and zero
        /// remains a real value.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Stored as PreAnalyteContactTime. The property name and the data name differ, so use the
        /// data name when matching serialized data.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
