/*
 * Holds either a created fit model or a message that says why no fit could start, and runs the
 * iterative fit loop on that model. The factories build the model through CreateFitHandler, which
 * disposes the model if wrapping it fails. Handlers that hold only a message have FitInitialized
 * false. PerformFit clears Message and Iterations, starts the fit, iterates until convergence, the
 * iteration cap or a cancel, and ends the fit once it has started. Dispose releases the model.
 */
using System;
using System.Threading;
using Solrato.BelbeZo;
using Solrato.BelbeZo.ModelFit;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels
{
  public sealed class FitHandler : IDisposable
  {
    public ModelBase Fit { get; private set; }

    public FitModelMessage Message { get; private set; }

    public MissingParametersModel MissingParameters { get; private set; }

    public int Iterations { get; private set; }

    public bool FitInitialized => Fit != null;

    private FitHandler(FitModelMessage message)
    {
      Fit = null;
      Message = message;
      MissingParameters = new MissingParametersModel(MissingParametersModel.CreateDefaultEntity());
    }

    private FitHandler(FitModelMessage message, MissingParametersModel missingParameters)
    {
      Fit = null;
      Message = message;
      MissingParameters = missingParameters;
    }

    private FitHandler(ModelBase fit)
    {
      Fit = fit;
      Message = FitModelMessage.None;
      MissingParameters = new MissingParametersModel(MissingParametersModel.CreateDefaultEntity());
    }

    public static FitHandler CreateMessage(FitModelMessage message)
    {
      return new FitHandler(message);
    }

    public static FitHandler CreateMessage(FitModelMessage message, MissingParametersModel missingParameters)
    {
      return new FitHandler(message, missingParameters);
    }

    public static FitHandler CreateExpression(string expression, string variable)
    {
      return CreateFitHandler(() => new Expression(expression, variable));
    }

    public static FitHandler CreateRiode(string expression)
    {
      return CreateFitHandler(() => new RIODE(expression));
    }

    private static FitHandler CreateFitHandler(Func<ModelBase> creator)
    {
      ModelBase fit = null;
      try
      {
        // The local is cleared only after the handler owns the model, so the finally block
        // disposes the model only when construction fails.
        fit = creator();
        var fitHandler = new FitHandler(fit);
        fit = null;
        return fitHandler;
      }
      finally
      {
        fit?.Dispose();
      }
    }

    public void PerformFit(int maxNoIterations, CancellationToken token)
    {
      Message = FitModelMessage.None;
      Iterations = 0;

      try
      {
        Fit.BeginFit();
      }
      catch (BelbeZoException ex)
      {
        // Only these two library errors become messages. Any other error is rethrown before the
        // loop's try block, so EndFit is not called for it.
        switch (ex.ExceptionType)
        {
          case BelbeZoExceptionType.TooManyCurves:
            Message = FitModelMessage.TooManyCurves;
            return;
          case BelbeZoExceptionType.TooManyParameters:
            Message = FitModelMessage.TooManyParameters;
            return;
        }
        throw;
      }

      try
      {
        while (true)
        {
          // A property cannot be passed by ref, so the count goes through a local and back.
          int iterations = Iterations;
          bool done = Fit.DoIteration(ref iterations);
          Iterations = iterations;

          if (done)
          {
            break;
          }

          // The convergence check comes first, so an iteration that both converges and passes the
          // cap counts as done. With the default cap of int.MaxValue set by FitSettingsModel, this
          // branch cannot trigger.
          if (Iterations > maxNoIterations)
          {
            Message = FitModelMessage.TooManyIterations;
            break;
          }

          if (token.IsCancellationRequested)
          {
            Message = FitModelMessage.Canceled;
            break;
          }

          // Gives other threads a chance to run between iterations.
          Thread.Yield();
        }
      }
      catch (BelbeZoException)
      {
        // A calculation error during the iterations becomes a message on the handler, and no
        // exception reaches the caller.
        Message = FitModelMessage.CalculationError;
      }
      finally
      {
        // Runs after every way out of the loop, including break and a calculation error.
        Fit.EndFit();
      }
    }

    public void Dispose()
    {
      Fit?.Dispose();
      // Clearing the reference makes FitInitialized false afterwards and makes a second Dispose
      // harmless.
      Fit = null;
    }
  }
}
