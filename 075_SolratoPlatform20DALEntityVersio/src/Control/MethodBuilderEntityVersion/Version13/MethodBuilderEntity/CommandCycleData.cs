/*
 * Describes one command within a cycle as a tree node: the command, its position rows and child
 * entries of the same type. The KnownType list names the three row classes the serializer may meet
 * behind ICommandPositionRow.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
	[DataContract]
	[KnownType(typeof(CommandPositionRow))]
	[KnownType(typeof(CommandPositionRowMapped))]
	[KnownType(typeof(CommandPositionRowMappedSingleCycleKinetics))]
	public class CommandCycleData
	{
		/// <summary>
		/// Not created here, so code reading a node must allow a null child list.
		/// </summary>
		[DataMember]
		public List<CommandCycleData> ChildCommandCycleDataList { get; private set; }

		[DataMember]
		public List<ICommandPositionRow> PositionRows { get; set; }

		[DataMember]
		public BaseCommand Command { get; set; }
	}
}
