/*
 * Stored row of command cycle data and cycle instances, whose entries in turn hold a CycleDataRow
 * member, so the two types nest each other.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
	[DataContract]
	public class CycleDataRow
	{
		[DataMember]
		public List<CommandCycleData> CommandCycleDataList { get; set; }

		[DataMember]
		public List<CycleInstance> CycleInstances { get; set; }
	}
}
