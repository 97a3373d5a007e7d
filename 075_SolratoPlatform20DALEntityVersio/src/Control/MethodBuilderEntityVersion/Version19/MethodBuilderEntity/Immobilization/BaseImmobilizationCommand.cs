/*
 * Base for the immobilization commands, adding a report point definition that subclasses may
 * override and a flag for alternative path support.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public abstract class BaseImmobilizationCommand: BaseCommand
	{
		[DataMember]
		public virtual string ReportPointDefinition { get; set; }

		[DataMember]
		public bool SupportsAlternativePath { get; set; }
	}
}
