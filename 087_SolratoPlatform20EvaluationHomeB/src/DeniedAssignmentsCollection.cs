using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    /// <summary>
    /// Wrapper for collection of denied assignments (assignments that are already in the assignments list).
    ///
    /// This class is needed to get rid of ambiguous call of AssignmentsToAssign setter property from xaml bindings (AmbiguousProperty exception).
    /// </summary>
    public class DeniedAssignmentsCollection : List<string>
    {
        /// <summary>
        /// Constructor from enumeration.
        /// </summary>
        /// <param name="collection">Enumeration of items.</param>
        public DeniedAssignmentsCollection(IEnumerable<string> collection) : base(collection)
        {}
    }
}
