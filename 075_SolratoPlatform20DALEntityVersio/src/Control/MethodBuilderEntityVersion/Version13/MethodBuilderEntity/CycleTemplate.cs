/*
 * Holds a cycle's ordered command list. The KnownType attribute lets a CycleTemplate-typed member
 * hold an ImmobilizationCycleTemplate on read.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(ImmobilizationCycleTemplate))]
	public class CycleTemplate
	{
		/// <summary>
		/// Constants are not data members and are never written to the stream; they exist for
		/// subclasses.
		/// </summary>
		protected const string AprogKey = "Aprog";
		protected const string DefaultModeRowKey = "DefaultModeRow";
		protected const string ModeOneHertzKey = "ModeOneHertz";
		protected const string ModeTenHertzKey = "ModeTenHertz";

		[DataMember]
		public List<BaseCommand> CommandList { get; set; }
	}
}
