/*
 * Wraps an array of flow cell numbers kept in a given order.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
{
    [DataContract]
    public class FlowPathValue
    {
        [DataMember]
        public int[] FlowCellsInOrder { get; set; }

        /// <summary>
        /// The constructor stores the array reference it receives, with no copy and no null check.
        /// </summary>
        public FlowPathValue(int[] flowCellsInOrder)
        {
            FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
