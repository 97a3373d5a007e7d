/*
 * Exposes one shared fitter that runs a fit model through ParallelFitSeries without cancellation
 * and returns the bool it reports.
 */
using System.Threading;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Fit;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
	public sealed class MachineLearningFitProvider : IMachineLearningFitProvider
	{
		/// <summary>
		/// The constructor is private, so callers go through Instance.
		/// </summary>
		private MachineLearningFitProvider()
		{
		}

		public bool PerformFit(FitModel fitModel)
		{
			// CancellationToken.None means a fit started here cannot be stopped early.
			return ParallelFitSeries.PerformFit(fitModel, CancellationToken.None, false);
		}

		public static IMachineLearningFitProvider Instance { get; } = new MachineLearningFitProvider();
	}
}
