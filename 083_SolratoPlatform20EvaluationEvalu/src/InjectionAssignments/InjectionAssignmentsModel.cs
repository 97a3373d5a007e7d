/*
 * Immutable pair of sub-injection assignment sets, one separated and one joined, which only code
 * in the same assembly can construct because the constructor is internal.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments
{
    public class InjectionAssignmentsModel
    {
        public SubInjectionAssignmentsModel SubInjectionsSeparated { get; }
        public SubInjectionAssignmentsModel SubInjectionsJoined { get; }
        
        internal InjectionAssignmentsModel(
            SubInjectionAssignmentsModel subInjectionsSeparated,
            SubInjectionAssignmentsModel subInjectionsJoined)

        {
            SubInjectionsSeparated = subInjectionsSeparated;
            SubInjectionsJoined = subInjectionsJoined;
        }
    }
}
