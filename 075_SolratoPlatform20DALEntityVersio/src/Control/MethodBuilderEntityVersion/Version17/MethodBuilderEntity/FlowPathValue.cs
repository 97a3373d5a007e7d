/*
 * Stores flow cell numbers in order. The serializer does not run the constructor, so a read
 * instance gets its array straight from the data, and it may be null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    public class FlowPathValue
    {
        public FlowPathValue(int[] flowCellsInOrder)
        {
            FlowCellsInOrder = flowCellsInOrder;
        }

        [DataMember]
        public int[] FlowCellsInOrder { get; set; }
    }
}
