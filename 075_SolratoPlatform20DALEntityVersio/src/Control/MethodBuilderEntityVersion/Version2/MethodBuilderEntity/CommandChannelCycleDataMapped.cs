/*
 * Channel cycle data that points at another ICommandChannelCycleData object and adds its own
 * solution suffix, channel-use flag, command and solution position.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	/// <summary>
	/// Besides the command subclasses, the two other ICommandChannelCycleData types are listed so
	/// that either can appear as the backing object.
	/// </summary>
	[DataContract]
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
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandChannelCycleDataMapped : ICommandChannelCycleData
	{
		/// <summary>
		/// Declared as the interface, so the object stored here must be one of the known types
		/// above for serialization to succeed.
		/// </summary>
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
