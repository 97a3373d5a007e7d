/*
 * Holds one position row of a command: its per-channel data, row type, inject number, position id,
 * contact time, mix fraction, flow rate, dissociation time and a lock flag. CommandCycleData
 * groups these rows under PositionRows, next to the command they belong to.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	//===========================================================================
	[DataContract(Name = "CommandPositionRowEntity")]
	[KnownType(typeof(CommandChannelCycleData))]
	[KnownType(typeof(CommandChannelCycleDataMapped))]
	[KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
	public class CommandPositionRow
	{
		/// <summary>
		/// Items are typed as the interface, so each entry must be one of the three implementations
		/// listed as known types, or serialization fails. No constructor creates the list, so it is
		/// null unless set or read from data.
		/// </summary>
		[DataMember]
		public List<ICommandChannelCycleData> Channels { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public PositionRowType PositionRowType { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int InjectNumber { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int PositionId { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int ContactTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int MixFraction { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int FlowRate { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public int DissociationTime { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public bool PositionLocked { get; set; }
		//---------------------------------------------------------------------------  
	}
	//===========================================================================
}
