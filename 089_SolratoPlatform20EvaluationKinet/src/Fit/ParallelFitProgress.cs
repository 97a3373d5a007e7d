/*
 * Carries one status change of one series from the parallel fit bodies to the progress callback,
 * and stays unchanged after it is built.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
  public class ParallelFitProgress
  {
    public ParallelFitSeries Series { get; private set; }

    public ParallelFitProgressStatus Status { get; private set; }

    public ParallelFitProgress(ParallelFitSeries series, ParallelFitProgressStatus status)
    {
      Series = series;
      Status = status;
    }
  }
}
