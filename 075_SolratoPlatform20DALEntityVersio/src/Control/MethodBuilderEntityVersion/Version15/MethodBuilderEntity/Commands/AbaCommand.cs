/*
 * A sealed command type whose serialized members override BaseCommand properties for the solution,
 * the flanking solution, flow rate, contact times and whether each of these is variable. It also
 * adds its own nullable concentration and molecular weight and a positioning group for the
 * flanking solution. The class holds values only; how the Is...Variable flags are used is decided
 * by the code that reads them.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Commands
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
        /// The serialized name is "PositioningGroup", not the property name. The property can be
        /// renamed in code, but changing this Name stops stored data from filling the property.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.PositioningGroup FlankingSolutionGroup { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }  

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }  

        /// <summary>
        /// Concentration is nullable and declared here rather than overridden from BaseCommand. A
        /// null value means no concentration was stored.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// A null value means no molecular weight was stored. Like Concentration, it belongs only
        /// to this class.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// The contacttime before the analyte is injected
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
