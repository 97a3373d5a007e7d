using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// Groups bins that block each other, so that the heat map and bin chart show related bins
    /// side by side.
    /// </summary>
    internal static class BinCohesionFinder
    {
        /// <summary>
        /// Two bins share a group when an antibody of one blocks an antibody of the other in either
        /// order, directly or through other bins. Groups and the bins in them keep the order of the
        /// given bins; antibodies in no bin are added as bins of their own.
        /// </summary>
        public static BinGroupingResults GetProposedHeatMapGrouping(
            IReadOnlyCollection<AntibodyIdentifier> antibodies,
            GroupingCollection<AntibodyIdentifier> bins,
            IEnumerable<Interaction> interactions,
            Func<Interaction, EpitopeBinningBlockResponse> blockingPredicate)
        {
            var allBins = bins.Select(b => b.ToList()).Where(b => b.Count > 0).ToList();
            var binOf = new Dictionary<AntibodyIdentifier, int>();
            for (var i = 0; i < allBins.Count; i++)
            {
                foreach (var antibody in allBins[i].Where(a => !binOf.ContainsKey(a)))
                {
                    binOf.Add(antibody, i);
                }
            }

            foreach (var antibody in antibodies.Where(a => !binOf.ContainsKey(a)))
            {
                binOf.Add(antibody, allBins.Count);
                allBins.Add(new List<AntibodyIdentifier> { antibody });
            }

            var links = Enumerable.Range(0, allBins.Count).Select(_ => new HashSet<int>()).ToList();
            foreach (var interaction in interactions.Where(i => blockingPredicate(i) == EpitopeBinningBlockResponse.Blocking))
            {
                if (binOf.TryGetValue(interaction.First, out var first) && binOf.TryGetValue(interaction.Second, out var second) && first != second)
                {
                    links[first].Add(second);
                    links[second].Add(first);
                }
            }

            var result = new BinGroupingResults();
            var grouped = new bool[allBins.Count];
            for (var start = 0; start < allBins.Count; start++)
            {
                if (grouped[start])
                {
                    continue;
                }

                var group = new List<int>();
                var pending = new Queue<int>(new[] { start });
                grouped[start] = true;
                while (pending.Count > 0)
                {
                    var bin = pending.Dequeue();
                    group.Add(bin);
                    foreach (var linked in links[bin].Where(l => !grouped[l]))
                    {
                        grouped[linked] = true;
                        pending.Enqueue(linked);
                    }
                }

                result.AddGroup(new GroupingCollection<AntibodyIdentifier>(group.OrderBy(b => b).Select(b => allBins[b])));
            }

            return result;
        }
    }
}
