/*
 * Wraps another bin-grouping provider and trims its grouping down to antibodies that appear in at
 * least one interaction whose blocking response is not NoData. GetGrouping takes the inner
 * grouper's groups and builds the set of qualifying antibodies from the results provider. It then
 * filters every bin against that set, dropping bins and groups that end up empty.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    public class BinChartBinGroupProvider : IEpitopeBinningBinGroupingProvider
    {
        public BinChartBinGroupProvider(IEpitopeBinningBinGroupingProvider grouper, IEpitopeBinningResultsProvider resultsProvider)
        {
            Grouper = grouper;
            ResultsProvider = resultsProvider;
        }
        private IEpitopeBinningBinGroupingProvider Grouper { get; }
        public IEpitopeBinningResultsProvider ResultsProvider { get; }
        public BinGroupingResults GetGrouping()
        {
            var grouping = Grouper.GetGrouping();
            var interactions = ResultsProvider.GetResults().Interactions
                .Where(i => i.Blocking != EpitopeBinningBlockResponse.NoData).ToList();
            // Either side of a pair counts, so an antibody seen only as Second is still kept; the
            // HashSet keeps each Contains check cheap.
            var absWithInteraction = interactions.Select(i => i.First)
                .Concat(interactions.Select(i => i.Second))
                .Distinct().ToHashSet();
            var groups = new BinGroupingResults();
            foreach (var group in grouping)
            {
                var newGroup
                    = new GroupingCollection<AntibodyIdentifier>(group.Select(bin => bin.Where(ab => absWithInteraction.Contains(ab)).ToList()).Where(bin => bin.Count > 0).ToList());
                // A group whose bins all emptied is left out instead of being added as an empty
                // group.
                if (newGroup.Any())
                {
                    groups.AddGroup(newGroup);
                }
            }
            return groups;
        }
    }
}
