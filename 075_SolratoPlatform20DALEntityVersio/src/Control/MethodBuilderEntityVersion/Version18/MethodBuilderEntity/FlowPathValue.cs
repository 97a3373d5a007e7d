/*
 * Stores flow cell numbers in the order given.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    [DataContract]
    public class FlowPathValue
    {
        [DataMember] public int[] FlowCellsInOrder { get; set; }

        /// <summary>
        /// The serializer does not call this constructor when reading; the caller's array is kept
        /// without copying, so later changes to it show here.
        /// </summary>
        public FlowPathValue(int[] flowCellsInOrder)
        {
            FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
