/*
 * Holds an ordered list of antibody groups, each a GroupingCollection of bins, which callers fill
 * through AddGroup and read back by enumerating.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using System.Collections;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    public class BinGroupingResults : IEnumerable<GroupingCollection<AntibodyIdentifier>>
    {
        /// <summary>
        /// Groups are appended in call order with no check for duplicates or null, and enumeration
        /// returns them in that same order.
        /// </summary>
        public void AddGroup(GroupingCollection<AntibodyIdentifier> group)
        {
            _groups.Add(group);
        }

        public IEnumerator<GroupingCollection<AntibodyIdentifier>> GetEnumerator()
        {
            return ((IEnumerable<GroupingCollection<AntibodyIdentifier>>)_groups).GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator hands out the same list enumerator as the generic one.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<GroupingCollection<AntibodyIdentifier>>)_groups).GetEnumerator();
        }

        private readonly List<GroupingCollection<AntibodyIdentifier>> _groups =
            new List<GroupingCollection<AntibodyIdentifier>>();
    }
}
