/*
 * Wraps the sequence of flow cell numbers for one flow path. The constructor keeps the caller's
 * array rather than a copy of it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
	[DataContract]
	public class FlowPathValue
	{
		[DataMember]
		public int[] FlowCellsInOrder { get; set; }

		public FlowPathValue(int[] flowCellsInOrder)
		{
			FlowCellsInOrder = flowCellsInOrder;
		}
	}
}
