using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// FlowPath value.
    /// </summary>
    [DataContract]
    public class FlowPathValue
    {
        #region Properties

        /// <summary>
        /// One-based flow cell array, containing the order of the flow cells the fluid runs through.
        /// </summary>
        [DataMember]
        public int[] FlowCellsInOrder { get; set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the FlowPathValue class.
        /// </summary>
        /// <param name="flowCellsInOrder">One-based flow cell array, containing the order of the flow cells the fluid runs through.</param>
        public FlowPathValue(int[] flowCellsInOrder)
        {
            // The array is stored as given, without a copy, and null is accepted. DataContract
            // deserialization does not call this constructor, so no check placed here would run on
            // values read from a file. The entries are one-based: {1, 2} means the fluid runs
            // through flow cell 1, then flow cell 2.
            FlowCellsInOrder = flowCellsInOrder;
        }
    }
}
