/*
 * Data contract for a command kind whose overridden BaseCommand members are marked for storage. It
 * adds a flanking solution group, a nullable concentration and a nullable molecular weight.
 * Reading a file that lacks an element leaves that member at its default, because no constructor
 * runs.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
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
		/// Stored under the element name PositioningGroup. Renaming the property keeps old files
		/// readable, but changing Name breaks them.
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
		/// Null when no value is set, and a file without this element leaves it null rather than
		/// zero.
		/// </summary>
		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }

		/// <summary>Total injection time.</summary>
		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsFlankingContactTimeVariable { get; set; }

		/// <summary>In clear texts called "Analyte preinjection time" (PreAnalyteContactTime).</summary>
		[DataMember(Name = "PreAnalyteContactTime")]
		public override int FlankingContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
