/*
 * Fits one affinity model for each globally included sample curve of the series and returns them
 * keyed by curve key.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
	internal static class CurrentExcludedCurvesPredictionErrorProvider
	{
		public static IReadOnlyDictionary<IKey, FitModelAffinity> Calculate(ICurveExcludeSeriesModel seriesModel)
		{
			// The value selector does not use the curve, so each entry holds a separate fit of the
			// model the series creates. ToDictionary throws if two curves share a key.
			return seriesModel.AllGloballyIncludedSampleCurves.ToDictionary(c => c.CurveKey, c => Fit(seriesModel));
		}

		private static FitModelAffinity Fit(ICurveExcludeSeriesModel seriesModel)
		{
			var fitModelAffinity = seriesModel.CreateFitModel();
			MachineLearningFitProvider.Instance.PerformFit(fitModelAffinity);
			return fitModelAffinity;
		}
	}
}
