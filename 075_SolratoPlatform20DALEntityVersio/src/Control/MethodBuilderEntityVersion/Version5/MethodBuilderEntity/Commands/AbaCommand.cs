/*
 * Describes one command step as a data contract: a solution and a flanking solution, flow rate,
 * contact and flanking contact times, concentration and molecular weight. Most values are paired
 * with a flag marking them variable. Most members override BaseCommand properties and mark them as
 * data members here; the positioning group and the nullable values are declared only in this
 * class.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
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
		/// Read and written under the element name PositioningGroup, so renaming the property keeps
		/// stored files readable, but changing the Name value does not.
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
		/// Nullable, so a document without this element leaves it null instead of zero.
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
		/// Stored as PreAnalyteContactTime, so files with that element fill FlankingContactTime.
		/// </summary>
		[DataMember(Name = "PreAnalyteContactTime")]
		public override int FlankingContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
