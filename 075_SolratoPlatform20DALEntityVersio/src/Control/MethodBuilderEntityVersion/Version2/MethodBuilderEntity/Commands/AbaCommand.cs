/*
 * Data contract for the Aba step of a version 2 cycle, overriding BaseCommand members for its
 * solution, flanking solution, dilution, flow rate, contact times and predip use. The flanking
 * solution group is typed from the Version2 positioning namespace imported above.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class AbaCommand : BaseCommand 
    {
        #region Properties

        [DataMember]
        public override bool IsSolutionVariable {get; set;}

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        [DataMember]
        public override string SolutionNameFlanking { get; set; }

        /// <summary>
        /// Serialized under the element name PositioningGroup, so the property can be renamed, but
        /// this Name must stay for stored documents to be read.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public override double Dilution { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Stored as PreAnalyteContactTime; changing this Name leaves the value in existing
        /// documents unread, so the property keeps its default.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable{get;set;}

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
    }
}
