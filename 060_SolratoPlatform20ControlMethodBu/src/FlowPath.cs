using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.MethodBuilder;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
    /// <summary>
    /// The order of labeled flow cell positions in a flow path.
    /// Example: The flow path "123" assumes the flow cell labelled "1" will be run (first), then "2", then "3".
    /// The positions can occur more than once.
    /// </summary>
    public readonly partial struct FlowPath: IEquatable<FlowPath>, IEnumerable<int>
    {
        /// <summary>
        /// The order of flow cell positions run, using the original flow cell labels
        /// </summary>
        private int[] FlowCellsInOrder { get; }


        /// <summary>
        /// The number of flow cells referenced in this flow path
        /// </summary>
        public int FlowCellCount => this.FlowCellsInOrder.Length;

        /// <summary>
        /// The flow cell position for the specified zero-based index
        /// </summary>
        /// <param name="index">the position in this flow path</param>
        /// <returns>the flow cell position for this index</returns>
        public int this[int index] => FlowCellsInOrder[index];

        public override bool Equals(object? obj)
        {
            if  (obj is FlowPath flowPath)
            {
                return Equals(flowPath);
            }

            return false;
        }

        /// <summary>
        /// Equality is ordered and element by element, so 123 and 321 differ, and so do paths of
        /// different lengths.
        /// </summary>
        public bool Equals(FlowPath other)
        {
            return FlowCellsInOrder.SequenceEqual(other.FlowCellsInOrder);
        }

        /// <summary>
        /// Hash is built over the sequence so that it agrees with SequenceEqual in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return -603142089 + CollectionHashCodes.GetHashCodeForSequence(FlowCellsInOrder, -603142089, 123);
        }

        public IEnumerator<int> GetEnumerator()
        {
            return ((IEnumerable<int>)FlowCellsInOrder).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return FlowCellsInOrder.GetEnumerator();
        }

        public static bool operator ==(FlowPath left, FlowPath right) => left.Equals(right);
        public static bool operator !=(FlowPath left, FlowPath right) => !(left == right);

        /// <summary>
        /// Wraps an int array; any further handling of the array is done by the constructor.
        /// </summary>
        public static implicit operator FlowPath(int[] flowPaths) => new FlowPath(flowPaths);
    }
}
