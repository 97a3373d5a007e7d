using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	//===========================================================================
	[DataContract]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.AnalyteCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CaptureCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.CarryOverCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WaitCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.WashCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.EnhancementCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.GeneralCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.RegenerationCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SingleCycleKineticsCommand))]
	[KnownType(typeof(Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands.SolventCorrectionClassicCommand))]

	public class CommandCycleData
	{
		//===========================================================================
		[DataMember]
		public List<CommandPositionRow> PositionRows { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public BaseCommand Command { get; set; }
		//---------------------------------------------------------------------------

	}
	//===========================================================================
}
