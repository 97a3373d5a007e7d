/*
 * Runs the fits for a set of series off the calling thread while driving a progress service. The
 * service shows a dialog, its cancel event is routed to a token source, and a percentage advances
 * as each series finishes or fails. The token source exists only for the length of one FitSeries
 * call, and the cancel handler relies on it being set. Cancellation ends the call quietly, while
 * other errors propagate once the dialog has closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
  public class ParallelFitRunner
  {
    private readonly IProgressService _progressService;
    private CancellationTokenSource _tokenSource;

    public ParallelFitRunner(IProgressService progressService)
    {
      if (progressService == null) throw new ArgumentNullException("progressService");
      _progressService = progressService;
    }

    public async Task FitSeries(ReadOnlyCollection<SeriesModel> seriesModels)
    {
      if (seriesModels == null) throw new ArgumentNullException("seriesModels");

      try
      {
        _tokenSource = new CancellationTokenSource();
        // The handler is subscribed only after the token source exists, because it cancels that
        // source directly.
        _progressService.CancelRequested += ProgressService_CancelRequested;

        _progressService.Show("Fit", "Groups: " + seriesModels.Count.ToString(), true);
        _progressService.UpdateIndeterminate();

        await Fit(seriesModels);
      }
      catch (OperationCanceledException)
      {
      }
      finally
      {
        // The handler is unsubscribed before the source is cleared, so a late cancel request
        // cannot reach a null source.
        _progressService.CancelRequested -= ProgressService_CancelRequested;
        _tokenSource = null;

        _progressService.Close();
      }
    }

    private async Task<ParallelLoopResult> Fit(IEnumerable<SeriesModel> seriesModels)
    {
      List<ParallelFitSeries> series = seriesModels.Select(s => new ParallelFitSeries(s)).ToList();
      ParallelFit parallelFit = new ParallelFit(series);
      int seriesCount = series.Count;
      int fittedCount = 0;
      // Progress<T> runs this callback through the synchronization context captured when it was
      // created, not on the fitting threads. Starting reports are ignored. With 4 series, the
      // third Finished or Failed report sets the dialog to 100 * 3 / 4 = 75.
      Progress<ParallelFitProgress> progress = new Progress<ParallelFitProgress>(p =>
        {
          switch (p.Status)
          {
            case ParallelFitProgressStatus.Finished:
            case ParallelFitProgressStatus.Failed:
              fittedCount += 1;
              _progressService.Update(100.0 * fittedCount / seriesCount);
              break;
          }
        });
      CancellationToken token = _tokenSource.Token;
      // The token passed to Task.Run also keeps the work from starting if a cancel has already
      // been requested.
      ParallelLoopResult result = await Task.Run(() => parallelFit.Run(token, progress), token);
      return result;
    }

    private void ProgressService_CancelRequested(object sender, EventArgs e)
    {
      _tokenSource.Cancel();
    }
  }
}
