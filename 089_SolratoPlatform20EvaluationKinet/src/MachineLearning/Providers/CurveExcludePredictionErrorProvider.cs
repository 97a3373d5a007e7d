/*
 * Gives each globally included sample curve a leave-one-out prediction error. For each curve, the
 * affinity model is refitted with that curve and every penalized curve excluded. The curve's
 * single affinity point is then compared with the fitted value at its concentration. Exclusion is
 * set by pushing an override on each curve's markers and popping it in a finally block, so the
 * markers are restored even when a fit throws. The leave-one-out path requires every curve to
 * already carry an override, so callers must push one first. Calculate runs one fit per curve.
 */
#nullable enable

using System;
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

internal sealed class CurveExcludePredictionErrorProvider
{
	private readonly CurveExcludeSeriesModel _seriesModel;
	/// <summary>
	/// Holds the keys of the curves left out of every leave-one-out fit.
	/// </summary>
	private readonly HashSet<IKey> _curveKeysWithPenalty;

	public CurveExcludePredictionErrorProvider(CurveExcludeSeriesModel seriesModel, HashSet<IKey> curveKeysWithPenalty)
	{
		_seriesModel = seriesModel;
		_curveKeysWithPenalty = curveKeysWithPenalty;
	}

	public IReadOnlyDictionary<IKey, double?> Calculate()
	{
		// Keys the results by curve key; if two curves shared a key, ToDictionary would throw.
		return _seriesModel.AllGloballyIncludedSampleCurves.ToDictionary(c => c.CurveKey, CalculatePredictionError);
	}

	public double? CalculateChi2WithAllGloballyIncludedSampleCurves()
	{
		var fitModel = FitAllGloballyIncludedSampleCurves();
		if (!fitModel.Results.IsValid)
			return null;
		return fitModel.Results.Chi2;
	}

	private FitModelAffinity FitAllGloballyIncludedSampleCurves()
	{
		var curves = _seriesModel.AllGloballyIncludedSampleCurves.ToList();
		try
		{
			// Pushing false includes every curve, whatever its existing exclusion state.
			foreach (var curve in curves)
				curve.KinMarkers.PushExcludedOverride(false);

			return Fit();
		}
		finally
		{
			foreach (var curve in curves)
				curve.KinMarkers.PopExcludedOverride();
		}
	}

	private FitModelAffinity FitCurvesWithoutPenaltyAndWithoutCurrentCurve(IKey currentCurveKey)
	{
		var curves = _seriesModel.AllGloballyIncludedSampleCurves.ToList();

		// Throws, listing the keys, when a curve has no override in place, before any new override
		// is pushed.
		var notOverriddenKeys = curves.Where(c => !c.KinMarkers.IsOverride).Select(c => c.CurveKey.AsString()).ToList();
		if (notOverriddenKeys.Any())
			throw new InvalidOperationException("Excluded not overridden: " + string.Join(", ", notOverriddenKeys));

		try
		{
			foreach (var curve in curves)
				curve.KinMarkers.PushExcludedOverride(IsExcluded(currentCurveKey, curve));

			return Fit();
		}
		finally
		{
			foreach (var curve in curves)
				curve.KinMarkers.PopExcludedOverride();
		}
	}

	private bool IsExcluded(IKey currentCurveKey, ICurveModel curveModel)
	{
		// The static Equals also copes with a null key on either side.
		return _curveKeysWithPenalty.Contains(curveModel.CurveKey) || Equals(curveModel.CurveKey, currentCurveKey);
	}

	private FitModelAffinity Fit()
	{
		var fitModel = _seriesModel.CreateFitModel()!;
		MachineLearningFitHelper.PerformFit(fitModel);
		return fitModel;
	}

	private double? CalculatePredictionError(KinCurveModel curveModel)
	{
		var fitModell = FitCurvesWithoutPenaltyAndWithoutCurrentCurve(curveModel.CurveKey);
		if (!fitModell.Results.IsValid)
			return null;

		// Take(2) is enough to tell one point from several, and only exactly one point yields an
		// error.
		var affinityPoints = curveModel.AffinityPoints.Take(2).ToList();
		var affinityPoint = affinityPoints.Count == 1 ? affinityPoints[0] : null;
		if (affinityPoint == null)
			return null;

		var yArray = fitModell.CreateYArray(new[] { affinityPoint.MolarConcentration });
		// Example: a measured response of 50 against a fitted value of 46 gives 4.
		return Math.Abs(affinityPoint.Response - yArray[0]);
	}
}
