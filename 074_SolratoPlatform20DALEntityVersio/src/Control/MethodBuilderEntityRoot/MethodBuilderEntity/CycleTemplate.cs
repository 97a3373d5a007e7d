/*
 * Base data contract holding the ordered command list of a cycle. Its known-type list lets each
 * listed command, and the immobilization template subtype, be written and read where only the base
 * type is declared.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
	/// <summary>
	/// The immobilization subtype is declared known so a base-typed member can deserialize it.
	/// BaseCommand lists only DualPartACommand, so the commands CommandList holds are listed here.
	/// </summary>
	[DataContract]
	[KnownType(typeof(ImmobilizationCycleTemplate))]
	[KnownType(typeof(InjectImmobilizationCommand))]
	[KnownType(typeof(WashImmobilizationCommand))]
	[KnownType(typeof(AbaCommand))]
	[KnownType(typeof(AnalyteCommand))]
	[KnownType(typeof(CaptureCommand))]
	[KnownType(typeof(CarryOverCommand))]
	[KnownType(typeof(DualCommand))]
	[KnownType(typeof(EnhancementCommand))]
	[KnownType(typeof(GeneralCommand))]
	[KnownType(typeof(RegenerationCommand))]
	[KnownType(typeof(SingleCycleKineticsCommand))]
	[KnownType(typeof(SolventCorrectionClassicCommand))]
	[KnownType(typeof(WaitCommand))]
	[KnownType(typeof(WashCommand))]
	public class CycleTemplate
	{
		/// <summary>
		/// Protected key strings for derived templates; as constants they are never part of the
		/// stored data.
		/// </summary>
		protected const string AprogKey = "Aprog";
		protected const string DefaultModeRowKey = "DefaultModeRow";
		protected const string ModeOneHertzKey = "ModeOneHertz";
		protected const string ModeTenHertzKey = "ModeTenHertz";

		/// <summary>
		/// Adding a new BaseCommand subclass needs a KnownType entry above, or writing a list that
		/// contains it throws a SerializationException.
		/// </summary>
		[DataMember]
		public List<BaseCommand> CommandList { get; set; }
	}
}
