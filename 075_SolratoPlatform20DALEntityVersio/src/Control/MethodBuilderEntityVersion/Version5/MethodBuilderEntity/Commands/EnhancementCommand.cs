/*
 * An enhancement step contract: solution, flow rate, contact time, concentration and molecular
 * weight with variable flags, plus predip use.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class EnhancementCommand : BaseCommand
	{
		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override bool IsConcentrationVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

		/// <summary>
		/// Nullable values; absent elements deserialize as null.
		/// </summary>
		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		[DataMember]
		public override bool UsePredipPosition { get; set; }
	}
}
