/*
 * A wait step that stores whether its wait time is variable and whether flow rate is enabled.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
{
	[DataContract]
	public sealed class WaitCommand : BaseCommand
	{
		[DataMember]
		public override bool IsWaitTimeVariable { get; set; }

		[DataMember]
		public bool IsFlowRateEnabled { get; set; }
	}
}
