/*
 * Holds an ordered list of element groups that can be indexed and enumerated. Groups are stored as
 * the sequences passed in, without being copied or materialized.
 */
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    public class GroupingCollection<TElement> : IEnumerable<IEnumerable<TElement>>
    {
        private readonly List<IEnumerable<TElement>> _groups = new List<IEnumerable<TElement>>();

        public GroupingCollection()
        {
        }

        /// <summary>
        /// Adds the groups in their enumeration order, so indexes follow the source sequence.
        /// </summary>
        public GroupingCollection(IEnumerable<IEnumerable<TElement>> groups) => _groups.AddRange(groups);

        public int Count => _groups.Count;

        public IEnumerable<TElement> this[int index] => _groups[index];

        public void AddGroup(IEnumerable<TElement> group) => _groups.Add(group);

        public IEnumerator<IEnumerable<TElement>> GetEnumerator() => _groups.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _groups.GetEnumerator();
    }
}
