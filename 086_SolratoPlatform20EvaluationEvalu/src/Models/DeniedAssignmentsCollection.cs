/*
 * A list of strings filled once from the given sequence at construction, with no added behaviour.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models
{
    public class DeniedAssignmentsCollection : List<string>
    {
        public DeniedAssignmentsCollection(IEnumerable<string> collection)
            : base(collection)
        {
        }
    }
}
