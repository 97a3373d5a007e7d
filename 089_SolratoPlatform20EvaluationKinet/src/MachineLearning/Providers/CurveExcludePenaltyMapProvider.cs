/*
 * Penalizes affinity points that keep the responses, ordered by rising concentration, from being
 * non-decreasing within a tolerance. Series with fewer than five points, and series already in
 * order, get all-zero penalties. Otherwise each single point is tried for removal, and a point
 * whose removal restores the order gains one tolerance. Only if no single removal works are all
 * pairs tried, and both points of each fixing pair gain one tolerance.
 */
#nullable enable

using System;
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

internal static class CurveExcludePenaltyMapProvider
{
	public static IReadOnlyDictionary<AffinityPoint, double> Calculate(CurveExcludeSeriesModel seriesModel)
	{
		// SingleOrDefault drops curves with no affinity point and throws when a curve has more
		// than one.
		var affinityPoints = seriesModel.AllGloballyIncludedSampleCurves
			.Select(c => c.AffinityPoints.SingleOrDefault()!)
			.Where(p => p != null)
			.OrderBy(p => p.MolarConcentration)
			.ToList();

		var penaltyMap = affinityPoints.ToDictionary(p => p, _ => 0.0);

		// The tolerance is a tenth of the median response, floored at 0.1: a median of 40 gives 4,
		// and a median of 0.5 gives 1/10 = 0.1.
		var tolerance = Math.Max(1.0, CalculateMedian(affinityPoints.Select(p => p.Response))) / 10;

		if (affinityPoints.Count < 5)
			return penaltyMap;

		if (IsSorted(affinityPoints, tolerance))
			return penaltyMap;

		RemoveOne(affinityPoints, tolerance, penaltyMap);
		if (penaltyMap.Values.Any(v => v != 0))
			return penaltyMap;

		// Penalties add up over pairs, so a point found in three fixing pairs ends with three
		// tolerances.
		RemoveTwo(affinityPoints, tolerance, penaltyMap);

		return penaltyMap;
	}

	private static void RemoveOne(IReadOnlyList<AffinityPoint> affinityPoints, double tolerance, IDictionary<AffinityPoint, double> penaltyMap)
	{
		foreach (var pointToRemove in affinityPoints)
		{
			var pointsToEvaluate = affinityPoints.Where(p => p != pointToRemove).ToList();
			if (IsSorted(pointsToEvaluate, tolerance))
				penaltyMap[pointToRemove] += tolerance;
		}
	}

	private static void RemoveTwo(IReadOnlyList<AffinityPoint> affinityPoints, double tolerance, IDictionary<AffinityPoint, double> penaltyMap)
	{
		for (var i = 0; i < affinityPoints.Count; i++)
		for (var j = 1 + i; j < affinityPoints.Count; j++)
		{
			var pointToRemove1 = affinityPoints[i];
			var pointToRemove2 = affinityPoints[j];
			var pointsToEvaluate = affinityPoints.Where(p => p != pointToRemove1 && p != pointToRemove2).ToList();
			if (IsSorted(pointsToEvaluate, tolerance))
			{
				penaltyMap[pointToRemove1] += tolerance;
				penaltyMap[pointToRemove2] += tolerance;
			}
		}
	}

	private static float CalculateMedian(IEnumerable<float> values)
	{
		return new FloatValuesCalculator(values).Median();
	}

	private static bool IsSorted(IReadOnlyList<AffinityPoint> points, double tolerance)
	{
		for (var i = 0; i < points.Count - 1; i++)
		{
			// Only a drop larger than the tolerance breaks the order, and rises of any size pass:
			// with a tolerance of 3, the responses 10, 8, 12 count as sorted.
			if (points[i].Response - points[i + 1].Response > tolerance)
				return false;
		}

		return true;
	}
}
