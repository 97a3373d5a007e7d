/*
 * Carries a read-only flag, set at construction, saying whether a concentration item can be
 * offered.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public class EvaluationItemAvailability
    {
        public EvaluationItemAvailability(bool isConcentrationItemAvailable)
        {
            IsConcentrationItemAvailable = isConcentrationItemAvailable;
        }

        public bool IsConcentrationItemAvailable { get; }
    }
}
