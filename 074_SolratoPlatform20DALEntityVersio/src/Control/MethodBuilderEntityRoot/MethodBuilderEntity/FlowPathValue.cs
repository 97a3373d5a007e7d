/*
 * Wraps an ordered array of flow cell numbers.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    using System.Runtime.Serialization;

    [DataContract]
    public class FlowPathValue
    {
        [DataMember]
        public int[] FlowCellsInOrder { get; set; }

        public FlowPathValue(int[] flowCellsInOrder)
        {
            // Keeps the caller's array reference without copying it, so later changes to that
            // array show through; a null argument leaves the property null.
            this.FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
