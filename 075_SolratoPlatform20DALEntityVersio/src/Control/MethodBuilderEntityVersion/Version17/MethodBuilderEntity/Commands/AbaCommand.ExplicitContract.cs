/*
 * Data contract for the version 17 ABA command, sealed and derived from BaseCommand. Each override
 * redeclares a base property with its own storage and a DataMember attribute, so it is serialized
 * in this contract: main and flanking solution names with their variable flags, flow rate, contact
 * times, and concentration and molecular-weight flags. It adds a flanking positioning group and
 * nullable concentration and molecular weight of its own.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"AbaCommand")]
    public sealed class AbaCommand : BaseCommand
    {

        #region Overrides

        [DataMember(IsRequired = false)]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsSolutionFlankingVariable { get; set; }

        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Serialized under the element name PositioningGroup, so stored data uses that name rather
        /// than the property name.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Nullable, so a value absent from the data stays null instead of becoming 0;
        /// MolecularWeight below works the same way.
        /// </summary>
        [DataMember(IsRequired = false)]
        public double? Concentration { get; set; }

        [DataMember(IsRequired = false)]
        public double? MolecularWeight { get; set; }

        [DataMember(IsRequired = false)]
        public override int ContactTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Read and written as PreAnalyteContactTime; the property name never appears in stored
        /// data.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime", IsRequired = false)]
        public override int FlankingContactTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember(IsRequired = false)]
        public override bool UsePredipPosition { get; set; }
        #endregion Overrides
    }
}
