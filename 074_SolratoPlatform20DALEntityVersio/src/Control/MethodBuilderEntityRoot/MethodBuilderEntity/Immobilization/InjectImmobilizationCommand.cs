/*
 * Immobilization command that stores flow rate, contact time, solution name, the mix flag, the
 * solution and molecular weight variable flags, and a baseline report point flag of its own.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
	{
		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		/// <summary>Set to true if solution is to be mixed.</summary>
		[DataMember]
		public override bool IsMix { get; set; }

		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

		/// <summary>
		/// A stored file without this element leaves it false.
		/// </summary>
		[DataMember]
		public bool BaselineReportPoint { get; set; }
	}
}
