/*
 * Builds a proposed heat-map grouping by passing all antibodies, the existing bins and the
 * interactions to BinCohesionFinder, with the blocking test taken from an
 * OptimizedEpitopeBinnerMk2.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    using System.Linq;
    using Algorithms;
    using Models;

    public class BinGrouper : IBinGrouper
    {
        public BinGrouper(IEpitopeBinningParameters binningParameters)
        {
            BinningParameters = binningParameters;
        }
        private IEpitopeBinningParameters BinningParameters { get; }
        public BinGroupingResults GetGrouped(EpitopeBinningResults results)
        {
            // Only BlockingDefinition comes from the injected parameters; acceptance is fixed to
            // Unidirectional and missing data to non-blocking, so the other injected settings do
            // not change this grouping.
            var binner = new OptimizedEpitopeBinnerMk2(new EpitopeBinningParameters(EpitopeBinningBinAcceptanceCriteria.Unidirectional, BinningParameters.BlockingDefinition, EpitopeBinningMissingDataHandling.TreatMissingDataAsNonBlocking));
            return BinCohesionFinder.GetProposedHeatMapGrouping(
            results.AllAntibodyData.Select(data => data.Antibody).ToList(),
            results.Bins,
            results.Interactions,
            binner.BlockingPredicate.Invoke);
        }
    }
}
