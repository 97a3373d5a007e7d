/*
 * Carries one channel's data for a command within a cycle: the command itself, where its solution
 * sits, whether the channel is used, and the solution's name, concentration, dilution and
 * molecular weight.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	/// <summary>
	/// The KnownType list lets Command hold any of these command subclasses; a subclass missing
	/// from it fails to serialize or deserialize.
	/// </summary>
	[DataContract]
	[KnownType(typeof(AnalyteCommand))]
	[KnownType(typeof(CaptureCommand))]
	[KnownType(typeof(CarryOverCommand))]
	[KnownType(typeof(WaitCommand))]
	[KnownType(typeof(WashCommand))]
	[KnownType(typeof(EnhancementCommand))]
	[KnownType(typeof(GeneralCommand))]
	[KnownType(typeof(RegenerationCommand))]
	[KnownType(typeof(SingleCycleKineticsCommand))]
	[KnownType(typeof(SolventCorrectionClassicCommand))]

	public class CommandChannelCycleData : ICommandChannelCycleData
	{
		/// <summary>
		/// No constructor assigns this list, so on an instance built in code it stays null until
		/// data is read into it.
		/// </summary>
		[DataMember]
		public List<CustomVariable> CustomVariableValues { get; private set; }

		[DataMember]
		public int ChannelNumber { get; set; }
		[DataMember]
		public BaseCommand Command { get; set; }
		[DataMember]
		public InjectPosition SolutionPosition { get; set; }
		[DataMember]
		public bool IsChannelUsed { get; set; }
		[DataMember]
		public string SolutionName { get; set; }
		[DataMember]
		public double Concentration { get; set; }
		[DataMember]
		public double Dilution { get; set; }
		[DataMember]
		public double MolecularWeight { get; set; }

	}

}
