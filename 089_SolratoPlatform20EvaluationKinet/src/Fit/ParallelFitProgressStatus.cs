/*
 * Lists the states reported for parallel fit progress: starting, finished or failed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
    public enum ParallelFitProgressStatus
    {
        Starting,
        Finished,
        Failed
    }
}
