/*
 * Holds an ordered list of flow cells, passed to the constructor as separate arguments or as one
 * array.
 */
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class FlowPathValue
    {
        #region Public Constructors

        public FlowPathValue(params int[] flowCellsInOrder)
        {
            FlowCellsInOrder = flowCellsInOrder;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compares order as well as members, so 1,2 and 2,1 are not equal; a null argument or a
        /// null array throws.
        /// </summary>
        public static bool AreEqual(FlowPathValue a, FlowPathValue b)
        {
            return a.FlowCellsInOrder.SequenceEqual(b.FlowCellsInOrder);
        }

        #endregion

        #region Public properties

        public int[] FlowCellsInOrder { get; set; }

        #endregion
    }
}
