/*
 * Stores one channel's settings for one command within a cycle as a data contract: the command,
 * the solution name and position, a channel-used flag and optional concentration, dilution and
 * molecular weight. It also carries a list of custom variable values, and it implements
 * ICommandChannelCycleData so position rows can hold it through that interface.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity
{
	[DataContract]
	public class CommandChannelCycleData : ICommandChannelCycleData
	{
		/// <summary>
		/// The private setter still lets the data contract serializer fill the list on read, while
		/// other code can only change its contents; nothing here creates the list, so it is null
		/// until assigned.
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

		/// <summary>
		/// The nullable doubles are written as nil when unset, so absent values stay distinct from
		/// zero.
		/// </summary>
		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public double? Dilution { get; set; }

		[DataMember]
		public double? MolecularWeight { get; set; }
	}
}
