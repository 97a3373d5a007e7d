/*
 * Sealed serializable command that stores an IsWaitTimeVariable flag by override and adds its own
 * IsFlowRateEnabled flag.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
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
