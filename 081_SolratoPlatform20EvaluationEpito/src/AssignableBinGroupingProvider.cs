using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// <inheritdoc cref = "IEpitopeBinningBinGroupingProvider"/>
    /// </summary>
    public class AssignableBinGroupingProvider : IEpitopeBinningBinGroupingProvider
    {
        /// <summary>
        /// Never null after construction, because the constructor assigns an empty instance and
        /// SetResults rejects null.
        /// </summary>
        private BinGroupingResults _results;

        /// <summary>
        /// Creates new assignable bin grouping provider.
        /// </summary>
        public AssignableBinGroupingProvider()
        {
            _results = new BinGroupingResults();
        }

        /// <summary>
        /// Sets the given bin grouping results to this provider.
        /// </summary>
        /// <param name="results"> The results to provide. </param>
        public void SetResults(BinGroupingResults results)
        {
            // Replaces the held reference rather than copying, so later changes to the passed
            // object show through GetGrouping.
            _results = results ?? throw new ArgumentNullException(nameof(results));
        }

        // inherit doc
        public BinGroupingResults GetGrouping()
        {
            // Returns the same instance on every call until SetResults is called again.
            return _results;
        }
    }
}
