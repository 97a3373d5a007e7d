/*
 * Finds, for a series, the largest baseline shift between a sample curve's active curve and the
 * next active curve. Calculate gathers the non-null active curves and refreshes the next-curve
 * cache once, before any lookups. For each curve, CalculateBaselineDifference subtracts the
 * curve's negated Y alignment from the next curve's. Calculate then returns the greatest such
 * difference. The result is null when there is no active-curve provider, no active curve, or no
 * pair with two usable baselines.
 */
#nullable enable

using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

internal sealed class BaselineDifferenceCalculator : IBaselineDifferenceCalculator
{
	/// <summary>
	/// May be null; Calculate then returns null without touching the other providers.
	/// </summary>
	private readonly IActiveCurveProvider? _activeCurveProvider;
	private readonly INextActiveCurveProvider _nextActiveCurveProvider;
	private readonly VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;

	public BaselineDifferenceCalculator(IActiveCurveProvider? activeCurveProvider, INextActiveCurveProvider nextActiveCurveProvider,
		VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
	{
		_activeCurveProvider = activeCurveProvider;
		_nextActiveCurveProvider = nextActiveCurveProvider;
		_variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
	}

	public double? Calculate(SeriesModel seriesModel)
	{
		if (_activeCurveProvider == null)
			return null;

		var activeCurves = seriesModel.SampleCurves.Select(c => _activeCurveProvider.GetActiveCurve(c)).Where(c => c != null).ToList();
		if (!activeCurves.Any())
			return null;

		// Runs once here, so that every GetNextActiveCurve call in the loop below sees the same
		// refreshed cache.
		_nextActiveCurveProvider.SynchronizeCurveCache();

		var baselineDifferences = activeCurves.Select(CalculateBaselineDifference).Where(d => d.HasValue).ToList();
		if (!baselineDifferences.Any())
			return null;

		// The difference is signed, so this picks the largest rise; if every pair drops, the
		// smallest drop is returned as a negative value.
		return baselineDifferences.Max();
	}

	private double? CalculateBaselineDifference(ICurveModel activeCurve)
	{
		var nextActiveCurve = _nextActiveCurveProvider.GetNextActiveCurve(activeCurve);
		if (nextActiveCurve == null)
			return null;

		var firstValue = CalculateBaselineAbsoluteResponse(activeCurve);
		var secondValue = CalculateBaselineAbsoluteResponse(nextActiveCurve);
		if (!firstValue.HasValue || !secondValue.HasValue)
			return null;

		// Example: with a baseline of 10 on this curve and 25 on the next, the result is 15.
		return secondValue.Value - firstValue.Value;
	}

	private double? CalculateBaselineAbsoluteResponse(ICurveModel curveModel)
	{
		var xAlignment = KinCurveAlignment.GetXAlignment(_variableAndResponseInjectionProvider, curveModel);
		var responseAlignment = KinCurveAlignment.GetYAlignment(_variableAndResponseInjectionProvider, curveModel, xAlignment);

		// A zero alignment counts as no baseline, so that curve gives no difference rather than a
		// zero baseline.
		if (object.Equals(responseAlignment, 0.0))
			return null;

		// The alignment is negated to get the baseline response; for example, an alignment of -12
		// gives 12.
		return -responseAlignment;
	}
}
