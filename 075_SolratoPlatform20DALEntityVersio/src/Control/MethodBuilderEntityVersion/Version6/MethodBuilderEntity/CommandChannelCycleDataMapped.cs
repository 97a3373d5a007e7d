/*
 * Serializable channel-cycle record that implements ICommandChannelCycleData and also holds
 * another ICommandChannelCycleData as a backing object. Beside it sit a solution suffix, a
 * channel-used flag, a command and the solution's inject position. Members declared as an
 * interface or as the abstract BaseCommand need their concrete types listed for the serializer.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity.Positions;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
	/// <summary>
	/// Each KnownType lets CommandChannelCycleDataBackingObject or Command hold that concrete
	/// class. Serializing a subtype that is missing from this list fails.
	/// </summary>
	[DataContract]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	[KnownType(typeof(DualCommand))]
	[KnownType(typeof(DualPartACommand))]
	[KnownType(typeof(AnalyteCommand))]
	[KnownType(typeof(CaptureCommand))]
	[KnownType(typeof(CarryOverCommand))]
	[KnownType(typeof(EnhancementCommand))]
	[KnownType(typeof(GeneralCommand))]
	[KnownType(typeof(RegenerationCommand))]
	[KnownType(typeof(SingleCycleKineticsCommand))]
	[KnownType(typeof(SolventCorrectionClassicCommand))]
	[KnownType(typeof(WaitCommand))]
	[KnownType(typeof(WashCommand))]
	public class CommandChannelCycleDataMapped : ICommandChannelCycleData
	{
		[DataMember]
		public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }

		[DataMember]
		public string SolutionPostSuffix { get; set; }

		[DataMember]
		public bool IsChannelUsed { get; set; }

		[DataMember]
		public BaseCommand Command { get; set; }

		[DataMember]
		public InjectPosition SolutionPosition { get; set; }
	}
}
