/*
 * Sealed serializable command whose only members of its own are an overridden solution name and
 * its variable flag, both stored.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
	[DataContract]
    public sealed class WashCommand : BaseCommand
	{
		[DataMember]
		public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }
	}
}
