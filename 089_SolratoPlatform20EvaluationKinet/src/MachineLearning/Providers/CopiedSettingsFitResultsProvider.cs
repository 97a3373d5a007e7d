/*
 * Runs steady-state affinity fits for a feature series under two Rmax treatments and returns
 * either one parameter value or chi-squared from them. Each fit is cached per series group key, so
 * a parameter and the chi-squared for the same group reuse a single fit. Both variants ask the
 * builder to copy the KD and offset settings. The constant variant fixes Rmax to the series'
 * expected Rmax. The fitted variant leaves Rmax at the builder's default settings. Both caches
 * last as long as the instance.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
	internal sealed class CopiedSettingsFitResultsProvider
	{
		public CopiedSettingsFitResultsProvider(IMachineLearningFitModelBuilder fitModelBuilder, IMachineLearningFitProvider fitProvider)
		{
			_fitModelBuilder = fitModelBuilder;
			_fitProvider = fitProvider;
		}

		/// <summary>
		/// Uses the shared MachineLearningFitProvider singleton as the fitter.
		/// </summary>
		public CopiedSettingsFitResultsProvider(IMachineLearningFitModelBuilder fitModelBuilder) : this(fitModelBuilder, MachineLearningFitProvider.Instance)
		{
		}

		/// <summary>
		/// Returns null when the series has no expected Rmax, because no constant-Rmax fit can be
		/// built then. Otherwise the value is read from the fitted model.
		/// </summary>
		public double? CalculateOrGetParameterForConstantRmax(MachineLearningFitParameter parameter,
			IFeatureSeriesModel seriesModel)
		{
			var fitModelAffinity = CalculateOrGetFitForConstantRmax(seriesModel);
			return fitModelAffinity == null ? (double?)null : MachineLearningFitHelper.GetValue(fitModelAffinity, parameter);
		}

		public double? CalculateOrGetParameterForFittedRmax(MachineLearningFitParameter parameter,
			IFeatureSeriesModel seriesModel)
		{
			var fitModelAffinity = CalculateOrGetFitForFittedRmax(seriesModel);
			return fitModelAffinity == null ? (double?)null : MachineLearningFitHelper.GetValue(fitModelAffinity, parameter);
		}

		public double? CalculateOrGetChi2ForConstantRmax(IFeatureSeriesModel seriesModel)
		{
			var fitModelAffinity = CalculateOrGetFitForConstantRmax(seriesModel);
			return fitModelAffinity == null ? (double?)null : MachineLearningFitHelper.GetChi2(fitModelAffinity);
		}


		/// <summary>
		/// The fitted-Rmax path never stores null in its cache, so null comes back here only if the
		/// injected builder returns null.
		/// </summary>
		public double? CalculateOrGetChi2ForFittedRmax(IFeatureSeriesModel seriesModel)
		{
			var fitModelAffinity = CalculateOrGetFitForFittedRmax(seriesModel);
			return fitModelAffinity == null ? (double?)null : MachineLearningFitHelper.GetChi2(fitModelAffinity);
		}




		private FitModelAffinity CalculateOrGetFitForConstantRmax(IFeatureSeriesModel seriesModel)
		{
			FitModelAffinity fitModelAffinity;
			// A cached null counts as a hit, so a group that had no expected Rmax is not checked
			// again.
			if (_constantRmaxMap.TryGetValue(seriesModel.GroupKey, out fitModelAffinity))
				return fitModelAffinity;

			var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;
			if (!expectedRmax.HasValue)
			{
				// Caching null fixes the answer for this group. A later change to ExpectedRmax is
				// not seen by this instance.
				_constantRmaxMap.Add(seriesModel.GroupKey, null);
				return null;
			}

			// With the MachineLearningFitModelBuilder implementation, each With call returns a
			// clone. The shared _fitModelBuilder is therefore not changed by this chain.
			fitModelAffinity = _fitModelBuilder
				.WithCopiedSettingsFor(MachineLearningFitParameter.KD)
				.WithConstantSettingsFor(MachineLearningFitParameter.Rmax, expectedRmax.Value)
				.WithCopiedSettingsFor(MachineLearningFitParameter.offset)
				.BuildForSeries(seriesModel);
			// The fit runs in place on the model, so the cached object already holds the fitted
			// results.
			_fitProvider.PerformFit(fitModelAffinity);
			// TryGetValue just missed, so Add cannot meet a duplicate key here. Add would throw if
			// it did.
			_constantRmaxMap.Add(seriesModel.GroupKey, fitModelAffinity);
			return fitModelAffinity;
		}

		private FitModelAffinity CalculateOrGetFitForFittedRmax(IFeatureSeriesModel seriesModel)
		{
			FitModelAffinity fitModelAffinity;
			if (_fittedRmaxMap.TryGetValue(seriesModel.GroupKey, out fitModelAffinity))
				return fitModelAffinity;

			fitModelAffinity = _fitModelBuilder
				.WithCopiedSettingsFor(MachineLearningFitParameter.KD)
				.WithDefaultSettingsFor(MachineLearningFitParameter.Rmax)
				.WithCopiedSettingsFor(MachineLearningFitParameter.offset)
				.BuildForSeries(seriesModel);
			_fitProvider.PerformFit(fitModelAffinity);
			_fittedRmaxMap.Add(seriesModel.GroupKey, fitModelAffinity);
			return fitModelAffinity;
		}






		private readonly IMachineLearningFitModelBuilder _fitModelBuilder;
		private readonly IMachineLearningFitProvider _fitProvider;
		/// <summary>
		/// Plain Dictionary instances keyed by GroupKey, so an instance must not be used from
		/// several threads at once.
		/// </summary>
		private readonly Dictionary<string, FitModelAffinity> _constantRmaxMap = new Dictionary<string, FitModelAffinity>();
		private readonly Dictionary<string, FitModelAffinity> _fittedRmaxMap = new Dictionary<string, FitModelAffinity>();
	}
}
