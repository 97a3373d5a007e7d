using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// A EpitopeBinningResults providered that can be assigned a EpitopeBinningResults and expose them.
    /// </summary>
    public class AssignableEpitopeBinningResultsProvider : IEpitopeBinningResultsProvider
    {
        /// <summary>
        /// Never null after construction, because the constructor assigns an empty instance and
        /// SetResults rejects null.
        /// </summary>
        private EpitopeBinningResults _results;

        /// <summary>
        /// Creates new assignable epitope binning results provider.
        /// </summary>
        public AssignableEpitopeBinningResultsProvider()
        {
            _results = new EpitopeBinningResults();
        }

        /// <summary>
        /// Sets the given result to this provider.
        /// </summary>
        /// <param name="results"> Epitope binning results. </param>
        public void SetResults(EpitopeBinningResults results)
        {
            // Null is rejected so GetResults can always hand back a usable object. The reference
            // is stored as given.
            _results = results ?? throw new ArgumentNullException(nameof(results));
        }
        
        // inherit doc
        public EpitopeBinningResults GetResults()
        {
            // Returns the same instance on every call until SetResults is called again.
            return _results;
        }
    }
}
