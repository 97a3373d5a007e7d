/*
 * Stores the flow cells of a flow path in the order they are used.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
{
    [DataContract]
    public class FlowPathValue
    {
        [DataMember]
        public int[] FlowCellsInOrder { get; set; }

        public FlowPathValue(int[] flowCellsInOrder)
        {
            // Keeps the caller's array itself, not a copy, so later changes to that array show up
            // here.
            FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
