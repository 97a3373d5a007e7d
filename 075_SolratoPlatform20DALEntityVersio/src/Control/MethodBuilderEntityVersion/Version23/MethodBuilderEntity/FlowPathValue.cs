/*
 * Wraps an ordered array of flow cell numbers for storage; the constructor keeps the caller's
 * array reference and does not copy it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class FlowPathValue
    {
        [DataMember] public int[] FlowCellsInOrder { get; set; }

        public FlowPathValue(int[] flowCellsInOrder)
        {
            FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
