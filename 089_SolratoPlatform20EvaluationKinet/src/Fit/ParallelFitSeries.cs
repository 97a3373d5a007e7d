/*
 * Wraps one series and fits its kinetics model, its affinity model or both, each only when it is
 * both required and allowed, then reports whether every fit it ran ended with valid results. A
 * lock shared by all instances covers only the start and the end of each model fit. The iterations
 * run outside it, so series that fit in parallel wait for each other only during setup and result
 * transfer.
 */
using System.Threading;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit
{
  public class ParallelFitSeries
  {
    private static readonly object StaticLock = new object();

    public SeriesModel Series { get; }

    public ParallelFitSeries(SeriesModel series)
    {
      Series = series;
    }

    protected ParallelFitSeries() { }

    public virtual bool Fit(CancellationToken token)
    {
      bool performKineticsFit = Series.IsKineticsFitRequired && Series.IsKineticsFitAllowed;
      bool performAffinityFit = Series.IsAffinityFitRequired && Series.IsAffinityFitAllowed;
      bool success = true;
      if (performKineticsFit || performAffinityFit)
      {
        // A fit that is not run counts as success. Because the right side of &= is always
        // evaluated, the affinity fit still runs when the kinetics fit came out invalid.
        success &= !performKineticsFit || PerformFit(Series.CurrentFitModelKinetics, token);
        success &= !performAffinityFit || PerformFit(Series.CurrentFitModelAffinity, token);
      }
      return success;
    }

    private static bool PerformFit(FitModel fitModel, CancellationToken token)
    {
      FitHandler fitHandler;
      lock (StaticLock)
      {
        fitHandler = fitModel.BeginFit();
      }

      try
      {
        // A handler that holds only a message skips the iterations, but EndFit is still called so
        // that the model can record that message.
        if (fitHandler.FitInitialized)
        {
          fitHandler.PerformFit(fitModel.Settings.MaxNoIterations, token);
        }
        lock (StaticLock)
        {
          fitModel.EndFit(fitHandler);
        }
      }
      finally
      {
        fitHandler?.Dispose();
      }
      // Quality control runs after the handler is disposed, and its verdict decides the value
      // returned.
      fitModel.PerformQualityControl();
      return fitModel.Results.IsValid;
    }
  }
}
