/*
 * Sealed serializable command that stores a count of solutions per cycle plus overridden flow rate
 * and contact time values. Its concentration flag is fixed rather than stored.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class SolventCorrectionClassicCommand : BaseCommand
	{
		[DataMember]
		public int NumberOfSolutionsPerCycle { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }

		[DataMember]
		public override bool IsContactTimeVariable { get; set; }

		/// <summary>
		/// Always reads true. Any set, including one the serializer makes while reading, fails an
		/// assertion in Debug builds and is otherwise discarded.
		/// </summary>
		[DataMember]
		public override bool IsConcentrationVariable { get { return true; } set { Debug.Assert(false); } }
	}
}
