/*
 * ABA command stored by data contract. Each BaseCommand override carries its own DataMember so it
 * is saved with this command, covering the main and flanking solutions, flow rate, contact times
 * and variability flags; concentration, molecular weight and a positioning group for the flanking
 * solution are added here.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class defines an "ABA command".
    /// </summary>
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
        /// Saved under the element name PositioningGroup, so the property can be renamed but the
        /// Name must stay for stored commands to load.
        /// </summary>
        [DataMember (Name="PositioningGroup")]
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
        /// Nullable, so an unset concentration stays distinct from zero.
        /// </summary>
        [DataMember]
        public Nullable<double> Concentration { get; set; }
        
        [DataMember]
        public Nullable<double> MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }       

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// Saved as PreAnalyteContactTime; data under that name fills the flanking contact time.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }
      
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

    }
}
