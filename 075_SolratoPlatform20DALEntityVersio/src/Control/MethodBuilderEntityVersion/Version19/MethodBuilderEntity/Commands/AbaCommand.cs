/*
 * Holds the stored settings of one command in a method's cycle: a main solution and a flanking
 * solution, each given by name or marked as variable, along with flow rate, contact times,
 * concentration, molecular weight and a predip option. Most values pair with an Is...Variable
 * flag, and the class carries data only, with no logic.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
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
		/// The stored element is named "PositioningGroup", not after the property, so the property
		/// can be renamed without breaking existing data, but changing this Name would.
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
		/// Nullable, so a concentration that was never given stays null instead of reading as zero;
		/// the same holds for MolecularWeight.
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
		/// Stored as "PreAnalyteContactTime"; as with the flanking group, that name must stay fixed
		/// for existing data to be read.
		/// </summary>
		[DataMember(Name = "PreAnalyteContactTime")]
		public override int FlankingContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
