/*
 * Builds groups of antibodies for epitope binning. One routine regroups existing bins so that
 * antibodies with the same bin memberships share a group. Two overloads of
 * FindFullyConnectedSubgraphs grow a group from each connected pair that no earlier group already
 * covers. They then add each uncovered antibody as a one-member group. Groups hold graph indices
 * until the end, when they become descriptors, and they can overlap.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    public static class BinFinder
    {
        /// <summary>
        /// Find the minimal set of bins to display as network chart.
        /// </summary>
        public static GroupingCollection<AntibodyIdentifier> CompleteBipartiteSubgraphsToNetworkChartBins(
            GroupingCollection<AntibodyIdentifier> bins)
        {
            // Sets turn the per-antibody membership test below into a hash lookup rather than a
            // scan of each bin.
            var effective = bins.Select(b => new HashSet<AntibodyIdentifier>(b)).ToList();

            var domain = bins.SelectMany(a => a).Distinct().ToList();

            // Each antibody gets a signature with one 'y' or 'n' per bin, in bin order. For bins
            // {A,B} and {B,C}, A gives "yn", B gives "yy" and C gives "ny", so the result holds
            // three groups.
            var roots = domain.Select(ab =>
                new string(effective.Select(bin => bin.Contains(ab) ? 'y' : 'n').ToArray())).ToList();

            var dic = new Dictionary<string, List<AntibodyIdentifier>>();

            for (int i = 0; i < domain.Count; i++)
            {
                var ab = domain[i];
                var root = roots[i];
                if (!dic.ContainsKey(root))
                {
                    dic.Add(root, new List<AntibodyIdentifier>());
                }

                dic[root].Add(ab);
            }

            return new GroupingCollection<AntibodyIdentifier>(dic.Values.ToList());
        }

        /// <summary>
        /// Seeds come from every connected ordered pair (i, j), scanned in index order. The grown
        /// groups come first in the result, followed by the singletons.
        /// </summary>
        public static GroupingCollection<AntibodyIdentifier> FindFullyConnectedSubgraphs(Graph graph)
        {
            int numAntibodies = graph.NumAntibodies;

            var foundEpitopes = new List<HashSet<int>>();

            for (int i = 0; i < numAntibodies; i++)
            {
                FindEpitopes(i, graph, foundEpitopes);
            }

            // Any index left out of every group becomes a one-member group, so each antibody
            // appears at least once in the result.
            var orphans =
                from ab in Enumerable.Range(0, numAntibodies)
                where !foundEpitopes.Any(bin => bin.Contains(ab))
                select new HashSet<int> { ab };
            return new GroupingCollection<AntibodyIdentifier>(
                from set in foundEpitopes.Concat(orphans)
                select from temp in set
                    select graph.GetDescriptor(temp));
        }

        private static void FindEpitopes(int antibody, Graph graph, List<HashSet<int>> foundEpitopes)
        {
            int numAntibodies = graph.NumAntibodies;
            for (int antibody2 = 0; antibody2 < numAntibodies; antibody2++)
            {
                if (!graph.IsConnected(antibody, antibody2))
                {
                    continue;
                }

                // The pair is skipped only when a single existing group holds both ends. If they
                // sit in different groups, a new group is still grown.
                if (!foundEpitopes.Any(b => b.Contains(antibody) && b.Contains(antibody2)))
                {
                    foundEpitopes.Add(GetEpitope(antibody, antibody2, graph));
                }
            }
        }


        private static HashSet<int> GetEpitope(int antibody, int antibody2, Graph graph)
        {
            int numAntibodies = graph.NumAntibodies;
            var epitope = new HashSet<int> { antibody, antibody2 };
            // A pair that is connected in one direction only stays a two-member group and is not
            // grown.
            if (!graph.IsConnectedBothWays(antibody, antibody2))
            {
                return epitope;
            }

            // Growth is greedy and runs in index order: a candidate joins when it links both ways
            // to every current member. The result is therefore maximal for this order but depends
            // on it. Re-adding a seed changes nothing.
            for (int antibodyCandidate = 0; antibodyCandidate < numAntibodies; antibodyCandidate++)
            {
                if (epitope.All(a => graph.IsConnectedBothWays(a, antibodyCandidate)))
                {
                    epitope.Add(antibodyCandidate);
                }
            }

            return epitope.OrderBy(ab => ab).ToHashSet();
        }

        public static GroupingCollection<AntibodyIdentifier> FindFullyConnectedSubgraphs(BinGraph graph, GroupingCollection<AntibodyIdentifier> bins)
        {
            int numAntibodies = graph.NumAntibodies;
            // Maps each index to the first bin that holds its descriptor. First throws when an
            // antibody is in none of the given bins.
            var binsForQuery = Enumerable.Range(0, graph.NumAntibodies).Select(i =>
                (i, bins.First(b => b.Contains(graph.GetDescriptor(i))))).ToDictionary(a => a.i, a => a.Item2);
            var foundEpitopes = new List<HashSet<int>>();

            for (int i = 0; i < numAntibodies; i++)
            {
                FindEpitopes(i, graph, foundEpitopes, binsForQuery);
            }

            var orphans =
                from ab in Enumerable.Range(0, numAntibodies)
                where !foundEpitopes.Any(bin => bin.Contains(ab))
                select new HashSet<int> { ab };
            return new GroupingCollection<AntibodyIdentifier>(
                from set in foundEpitopes.Concat(orphans)
                select from temp in set
                    select graph.GetDescriptor(temp));
        }

        private static void FindEpitopes(int antibody, BinGraph graph, List<HashSet<int>> foundEpitopes, Dictionary<int, IEnumerable<AntibodyIdentifier>> bins)
        {
            int numAntibodies = graph.NumAntibodies;
            for (int antibody2 = 0; antibody2 < numAntibodies; antibody2++)
            {
                if (!graph.IsConnected(antibody, antibody2))
                {
                    continue;
                }

                if (!foundEpitopes.Any(b => b.Contains(antibody) && b.Contains(antibody2)))
                {
                    foundEpitopes.Add(GetEpitope(antibody, antibody2, graph, bins));
                }
            }
        }


        private static HashSet<int> GetEpitope(int antibody, int antibody2, BinGraph graph, Dictionary<int, IEnumerable<AntibodyIdentifier>> bins)
        {
            int numAntibodies = graph.NumAntibodies;
            var epitope = new HashSet<int> { antibody, antibody2 };
            // A seed pair needs strong links in both directions; otherwise the pair is returned
            // alone.
            if (!graph.IsConnectedBothWaysStrongly(antibody, antibody2))
            {
                return epitope;
            }

            for (int antibodyCandidate = 0; antibodyCandidate < numAntibodies; antibodyCandidate++)
            {
                // A candidate qualifies with a strong two-way link to at least one member and a
                // weak two-way link to every member. Its whole bin is then added without checks,
                // and later candidates are tested against the enlarged set.
                if (epitope.Any(a => graph.IsConnectedBothWaysStrongly(a, antibodyCandidate)))
                {
                    if (epitope.All(a => graph.IsConnectedBothWaysWeakly(a, antibodyCandidate)))
                    {
                        foreach (var ab in bins[antibodyCandidate])
                        {
                            epitope.Add(graph.GetIndex(ab));
                        }
                    }
                }
            }

            return epitope.OrderBy(ab => ab).ToHashSet();
        }
    }
}
