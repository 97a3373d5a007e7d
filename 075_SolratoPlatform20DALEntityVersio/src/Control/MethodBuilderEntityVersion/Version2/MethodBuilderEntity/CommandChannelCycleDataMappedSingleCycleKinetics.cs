/*
 * Same shape as CommandChannelCycleDataMapped but without the solution suffix, and with its own
 * Concentration value.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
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
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	public class CommandChannelCycleDataMappedSingleCycleKinetics: ICommandChannelCycleData
	{
		/// <summary>
		/// Can hold a plain or a mapped channel-data object, since both are known types. This means
		/// mapped objects may point at one another in a chain.
		/// </summary>
		[DataMember]
		public ICommandChannelCycleData CommandChannelCycleDataBackingObject { get; set; }
		[DataMember]
		public bool IsChannelUsed { get; set; }
		[DataMember]
		public BaseCommand Command { get; set; }
		[DataMember]
		public InjectPosition SolutionPosition { get; set; }
		/// <summary>
		/// Virtual, so a derived class may change how the concentration is stored or computed; the
		/// serialized name stays Concentration.
		/// </summary>
		[DataMember]
		public virtual double Concentration { get; set; }
	}

}
