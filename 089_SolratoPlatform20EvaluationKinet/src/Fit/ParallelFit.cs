/*
 * Fits a list of series concurrently, one loop body per series. Each body reports Starting and
 * then Finished or Failed for its series through the caller's progress sink. One token goes both
 * to the loop options and to each series fit, so a cancel stops new bodies from starting and can
 * end running fits early. A cancellation exception passes through unchanged, while any other
 * failure is wrapped with the group key of its series.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.Tasks;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
  public class ParallelFit
  {
    private readonly IList<ParallelFitSeries> _seriesList;

    public ParallelFit(IList<ParallelFitSeries> seriesList)
    {
      if (seriesList == null) throw new ArgumentNullException("seriesList");
      _seriesList = seriesList;
    }

    public ParallelLoopResult Run(CancellationToken token, IProgress<ParallelFitProgress> progress)
    {
      if (progress == null) throw new ArgumentNullException("progress");

      // Parallel.ForEach throws once the loop is done: an OperationCanceledException for a
      // cancelled token, or an AggregateException holding the wrapped failures from the bodies.
      return Parallel.ForEach(new OrderableListPartitioner<ParallelFitSeries>(_seriesList), new ParallelOptions { CancellationToken = token }, series => FitSeriesList(series, token, progress));
    }

    private static void FitSeriesList(ParallelFitSeries series, CancellationToken token, IProgress<ParallelFitProgress> progress)
    {
      try
      {
        progress.Report(new ParallelFitProgress(series, ParallelFitProgressStatus.Starting));
        bool valid = series.Fit(token);
        progress.Report(new ParallelFitProgress(series, valid ? ParallelFitProgressStatus.Finished : ParallelFitProgressStatus.Failed));
        // The final status is reported before this check, so a series cut short by a cancel still
        // counts as Finished or Failed before the loop unwinds.
        token.ThrowIfCancellationRequested();
      }
      catch (OperationCanceledException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException("Parallel fit exception for group key = " + series.Series.GroupKey, ex);
      }
    }
  }
}
