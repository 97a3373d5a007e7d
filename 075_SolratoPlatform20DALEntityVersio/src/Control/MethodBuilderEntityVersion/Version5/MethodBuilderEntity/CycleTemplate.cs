/*
 * Holds the commands of one cycle in a list typed as BaseCommand. The KnownType attributes name
 * the command classes the serializer may meet in that list. A stored command whose type is not
 * among them fails to deserialize.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(Commands.DualCommand))]
	[KnownType(typeof(Commands.DualPartACommand))]
	[KnownType(typeof(Commands.AnalyteCommand))]
	[KnownType(typeof(Commands.CaptureCommand))]
	[KnownType(typeof(Commands.CarryOverCommand))]
	[KnownType(typeof(Commands.WaitCommand))]
	[KnownType(typeof(Commands.WashCommand))]
	[KnownType(typeof(Commands.EnhancementCommand))]
	[KnownType(typeof(Commands.GeneralCommand))]
	[KnownType(typeof(Commands.RegenerationCommand))]
	[KnownType(typeof(Commands.SingleCycleKineticsCommand))]
	[KnownType(typeof(Commands.SolventCorrectionClassicCommand))]
	[KnownType(typeof(Commands.AbaCommand))]
	[KnownType(typeof(Immobilization.BaseImmobilizationCommand))]
	[KnownType(typeof(Immobilization.InjectImmobilizationCommand))]
	[KnownType(typeof(Immobilization.WashImmobilizationCommand))]
	public class CycleTemplate
	{
		/// <summary>
		/// Protected key strings for derived templates; nothing in this class reads them.
		/// </summary>
		protected const string AprogKey = "Aprog";
		protected const string DefaultModeRowKey = "DefaultModeRow";
		protected const string ModeOneHertzKey = "ModeOneHertz";
		protected const string ModeTenHertzKey = "ModeTenHertz";

		/// <summary>
		/// The setter is protected, so only subclasses and the serializer can assign the list. No
		/// constructor is declared, so it stays null until one of them does.
		/// </summary>
		[DataMember]
		public System.Collections.Generic.List<BaseCommand> CommandList { get; protected set; }
	}
}
