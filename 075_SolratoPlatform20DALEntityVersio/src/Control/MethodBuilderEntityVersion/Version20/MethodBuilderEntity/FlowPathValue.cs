/*
 * Flow cells in the order a path passes them; the constructor keeps the caller's array itself, so
 * later changes to it show here.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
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
