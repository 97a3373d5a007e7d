/*
 * Scores how well each curve's response fits a rising trend across concentrations, and marks
 * whether the response is plausible against an expected maximum. Each public entry point builds a
 * list of average responses per distinct concentration, sorted by ascending concentration, for one
 * measured quantity: a report point's relative response, a slope, or the affinity point response.
 * It then scores every curve by comparing its own response with the averages at the neighbouring
 * concentrations. The shared CalculatePenalty overloads normalise the score by the expected
 * maximum and set the validity flag. Calculate also uses the scores to pick which curves to leave
 * out of prediction-error fits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal static class ContinuousOrderPenaltyCalculator
    {
        /// <summary>
        /// Curves with a null early-stability response are left out of the averages but still get
        /// an entry, an invalid one, in the result. ToDictionary throws if two curves share a
        /// CurveKey.
        /// </summary>
        public static IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateStabilityEarly(
            IReadOnlyCollection<CurveDataModel> curves,
            double? expectedRmax)
        {
            var concentrationAndResponseList = curves
                .Where(c => c.SampleReportPoints.StabilityEarly.RelativeResponse != null)
                .GroupBy(c => c.ConcentrationInMolar)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.SampleReportPoints.StabilityEarly.RelativeResponse.GetValueOrDefault())))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            // The averages list is built once and shared by every curve's penalty calculation.
            return curves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.SampleReportPoints.StabilityEarly.RelativeResponse, c.ConcentrationInMolar));
        }

        /// <summary>
        /// Same as CalculateStabilityEarly but reads the late-stability relative response.
        /// </summary>
        public static IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateStabilityLate(
            IReadOnlyCollection<CurveDataModel> curves,
            double? expectedRmax)
        {
            var concentrationAndResponseList = curves
                .Where(c => c.SampleReportPoints.StabilityLate.RelativeResponse != null)
                .GroupBy(c => c.ConcentrationInMolar)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.SampleReportPoints.StabilityLate.RelativeResponse.GetValueOrDefault())))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            return curves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.SampleReportPoints.StabilityLate.RelativeResponse, c.ConcentrationInMolar));
        }

        /// <summary>
        /// Same as CalculateStabilityEarly but reads the middle-dissociation relative response.
        /// </summary>
        public static IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateMiddleDissociation(
            IReadOnlyCollection<CurveDataModel> curves,
            double? expectedRmax)
        {
            var concentrationAndResponseList = curves
                .Where(c => c.SampleReportPoints.MiddleDissociation.RelativeResponse != null)
                .GroupBy(c => c.ConcentrationInMolar)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.SampleReportPoints.MiddleDissociation.RelativeResponse.GetValueOrDefault())))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            return curves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.SampleReportPoints.MiddleDissociation.RelativeResponse, c.ConcentrationInMolar));
        }

        /// <summary>
        /// Same as CalculateStabilityEarly but reads the early-binding relative response.
        /// </summary>
        public static IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateBindingEarly(
            IReadOnlyCollection<CurveDataModel> curves,
            double? expectedRmax)
        {
            var concentrationAndResponseList = curves
                .Where(c => c.SampleReportPoints.BindingEarly.RelativeResponse != null)
                .GroupBy(c => c.ConcentrationInMolar)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.SampleReportPoints.BindingEarly.RelativeResponse.GetValueOrDefault())))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            return curves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.SampleReportPoints.BindingEarly.RelativeResponse, c.ConcentrationInMolar));
        }

        /// <summary>
        /// Uses the late-binding slope rather than a relative response, so neighbours are compared
        /// by average slope.
        /// </summary>
        public static IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateBindingLateSlope(
            IReadOnlyCollection<CurveDataModel> curves,
            double? expectedRmax)
        {
            var concentrationAndResponseList = curves
                .Where(c => c.SampleReportPoints.BindingLate.Slope != null)
                .GroupBy(c => c.ConcentrationInMolar)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.SampleReportPoints.BindingLate.Slope.GetValueOrDefault())))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            return curves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.SampleReportPoints.BindingLate.Slope, c.ConcentrationInMolar));
        }

        /// <summary>
        /// Turns one curve's value into a normalised penalty and validity flag. A curve with no
        /// value, or whose concentration is not in the list, gets CreateInvalid.
        /// </summary>
        private static ContinuousOrderPenaltyAndIsValid CalculatePenalty(
            List<ConcentrationAndResponse> concentrationAndResponseList,
            double? expectedRmax,
            double? response,
            double concentration)
        {
            if (response == null)
            {
                return ContinuousOrderPenaltyAndIsValid.CreateInvalid();
            }

            // The value is narrowed to float before it is compared with the double averages, so
            // some precision can be lost.
            var currentResponse = (float)response.Value;

            // Concentrations are matched exactly. This works because the list keys come from the
            // same ConcentrationInMolar values.
            var currentIndex = concentrationAndResponseList.FindIndex(p => Equals(p.MolarConcentration, concentration));
            if (currentIndex < 0)
            {
                return ContinuousOrderPenaltyAndIsValid.CreateInvalid();
            }

            double? penalty = CalculatePenalty(concentrationAndResponseList, currentResponse, currentIndex, false);
            if (expectedRmax != null)
            {
                // The divisor is at least 1, so an expected maximum below 1 leaves the raw penalty
                // unchanged. Example: penalty 12 with expectedRmax 50 gives 0.24, and with
                // expectedRmax 0.5 it stays 12.
                penalty = penalty / Math.Max(1, expectedRmax.Value);
            }

            // If expectedRmax is null, the lifted comparison yields false, so the curve is marked
            // invalid.
            var isValid = currentResponse <= ExpectedRmaxFactor * expectedRmax;
            
            return new ContinuousOrderPenaltyAndIsValid(penalty, isValid, concentration);
        }

        /// <summary>
        /// With no expected maximum, both results are empty. Otherwise the penalties always use the
        /// unrestricted (minimum) rule.
        /// </summary>
        public static (IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid>, IReadOnlyDictionary<IKey, FitModelAffinity>) CalculateWithCurrentExcludedCurves(ICurveExcludeSeriesModel seriesModel, double? expectedRmax)
        {
            if (expectedRmax == null)
            {
                return (new Dictionary<IKey, ContinuousOrderPenaltyAndIsValid>(), new Dictionary<IKey, FitModelAffinity>());
            }

            var penaltyResult = CalculateContinuousOrderPenalty(seriesModel, expectedRmax, false);
            var fitModelsDictionary = CurrentExcludedCurvesPredictionErrorProvider.Calculate(seriesModel);

            return (penaltyResult, fitModelsDictionary);
        }

        /// <summary>
        /// The expected maximum comes from the series itself. With none, both returned dictionaries
        /// are empty and no fits are run.
        /// </summary>
        public static (IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid>, IReadOnlyDictionary<IKey, FitModelAffinity>) Calculate(ICurveExcludeSeriesModel seriesModel, IKinMarkerProvider kinMarkerProvider, bool useRestrictedContinousPenalty)
        {
            var expectedRmax = seriesModel.SeriesData.ExpectedRmax;
            if (expectedRmax == null)
            {
                return (new Dictionary<IKey, ContinuousOrderPenaltyAndIsValid>(), new Dictionary<IKey, FitModelAffinity>());
            }

            var penaltyDictionary = CalculateContinuousOrderPenalty(seriesModel, expectedRmax, useRestrictedContinousPenalty);

            // Entries are sorted descending by ContinuousOrderPenaltyAndIsValid's own comparison,
            // so the ordering rule lives in that type.
            var highestPenaltyFourCurvesWithValidPenalty = penaltyDictionary
                .OrderByDescending(p => p.Value)
                .ToArray();

            // This count is the number of leading entries that will be kept. Every entry is
            // counted while fewer than four distinct concentrations have been seen. After that, an
            // entry is counted only if it is valid with a non-negative penalty.
            var numberOfCurvesWithValidPenalty = 0;
            var concentrations = new HashSet<double>();
            foreach (var validPenalty in highestPenaltyFourCurvesWithValidPenalty.Select(p => p.Value))
            {
                // Example: concentrations in sorted order A, A, B, C, D, E. The first five are
                // counted because the set holds at most three values when each is checked. E is
                // counted only if valid and non-negative, otherwise the count stays 5.
                if (concentrations.Count < 4 || (validPenalty.IsValid && validPenalty.Penalty != null && validPenalty.Penalty.Value >= 0))
                {
                    numberOfCurvesWithValidPenalty++;
                }
                concentrations.Add(validPenalty.MolarConcentration);
            }

            // Skip takes a count, not a filter, so the set holds the entries that come after the
            // first N in sorted order. In the example, that is only E's key.
            var highestPenaltyCurvesKeys = highestPenaltyFourCurvesWithValidPenalty
                .Select(p => p.Key)
                .Skip(numberOfCurvesWithValidPenalty)
                .ToHashSet();

            // The chosen keys are handed to the fit provider. Each globally included curve then
            // gets its own fit from FitCurvesWithoutPenaltyAndWithoutCurrentCurve, called with
            // that curve's key.
            var fitProvider = new PredictionErrorFitProvider(seriesModel, kinMarkerProvider, highestPenaltyCurvesKeys);
            var fitModelsDictionary = seriesModel.AllGloballyIncludedSampleCurves.ToDictionary(c => c.CurveKey, c => fitProvider.FitCurvesWithoutPenaltyAndWithoutCurrentCurve(c.CurveKey));

            return (penaltyDictionary, fitModelsDictionary);
        }

        /// <summary>
        /// Affinity points from all globally included curves are pooled. Null points are dropped,
        /// and the rest are averaged per concentration in ascending order.
        /// </summary>
        public static Dictionary<IKey, ContinuousOrderPenaltyAndIsValid> CalculateContinuousOrderPenalty(ICurveExcludeSeriesModel seriesModel, double? expectedRmax, bool useRestrictedContinousPenalty)
        {
            var concentrationAndResponseList = seriesModel.AllGloballyIncludedSampleCurves
                .SelectMany(c => c.AffinityPoints).Where(p => p != null)
                .GroupBy(p => p.MolarConcentration)
                .Select(g => new ConcentrationAndResponse(g.Key, g.Average(p => p.Response)))
                .OrderBy(q => q.MolarConcentration)
                .ToList();

            return seriesModel.AllGloballyIncludedSampleCurves.ToDictionary(c => c.CurveKey, c => CalculatePenalty(concentrationAndResponseList, expectedRmax, c.AffinityPoints, useRestrictedContinousPenalty));
        }

        /// <summary>
        /// A curve counts only if it has exactly one non-null affinity point. Otherwise its result
        /// is invalid, as is the result for an unmatched concentration.
        /// </summary>
        internal static ContinuousOrderPenaltyAndIsValid CalculatePenalty(List<ConcentrationAndResponse> concentrationAndResponseList, double? expectedRmax, IReadOnlyCollection<AffinityPoint> affinityPoints, bool useRestrictedContinousPenalty)
        {
            if (affinityPoints.Count != 1 || affinityPoints.First() == null)
            {
                return ContinuousOrderPenaltyAndIsValid.CreateInvalid();
            }

            var affinityPoint = affinityPoints.First();
            var currentResponse = affinityPoint.Response;
            
            var currentIndex = concentrationAndResponseList.FindIndex(p => Equals(p.MolarConcentration, affinityPoint.MolarConcentration));
            if (currentIndex < 0)
            {
                return ContinuousOrderPenaltyAndIsValid.CreateInvalid();
            }

            // The restricted flag reaches only this overload. The report-point overload always
            // passes false.
            double? penalty = CalculatePenalty(concentrationAndResponseList, currentResponse, currentIndex, useRestrictedContinousPenalty);
            if (expectedRmax != null)
            {
                penalty = penalty / Math.Max(1, expectedRmax.Value);
            }

            var isValid = currentResponse <= ExpectedRmaxFactor * expectedRmax;
            
            return new ContinuousOrderPenaltyAndIsValid(penalty, isValid, affinityPoint.MolarConcentration);
        }

        /// <summary>
        /// Finds the current concentration's neighbours in the sorted list. A positive difference
        /// means the response rises with concentration, and a negative one means it is out of
        /// order. Example: averages 10, 20 and 35, with current index 1 and response 22, give
        /// 22-10=12 and 35-22=13. The minimum is 12 and the maximum is 13.
        /// </summary>
        private static double? CalculatePenalty(IReadOnlyList<ConcentrationAndResponse> concentrationAndResponseList, float currentResponse, int currentIndex, bool useRestrictedContinousPenalty)
        {
            var previousIndex = currentIndex - 1;
            var nextIndex = currentIndex + 1;

            // At the lowest concentration only the next neighbour is used. At the highest only the
            // previous one is used.
            var hasPreviousPoint = previousIndex > -1;
            var hasNextPoint = nextIndex < concentrationAndResponseList.Count;

            if (hasPreviousPoint && hasNextPoint)
            {
                if (useRestrictedContinousPenalty)
                {
                    // for restricted penality (3 point), the most restrictive penalty is applied to choose the point
                    return Math.Max(currentResponse - concentrationAndResponseList[previousIndex].AverageResponse, concentrationAndResponseList[nextIndex].AverageResponse - currentResponse);
                }
                
                // the smallest penalty is applied to choose the point which you want to fit
                return Math.Min(currentResponse - concentrationAndResponseList[previousIndex].AverageResponse, concentrationAndResponseList[nextIndex].AverageResponse - currentResponse);
            }

            if (hasPreviousPoint)
            {
                return currentResponse - concentrationAndResponseList[previousIndex].AverageResponse;
            }

            if (hasNextPoint)
            {
                return concentrationAndResponseList[nextIndex].AverageResponse - currentResponse;
            }

            // A single distinct concentration has no neighbours, so the penalty is null and stays
            // null after the division.
            return null;
        }

        /// <summary>
        /// Immutable pair of one concentration and the mean response of all points or curves at it.
        /// </summary>
        internal readonly struct ConcentrationAndResponse
        {
            public double MolarConcentration { get; }
            public double AverageResponse { get; }

            public ConcentrationAndResponse(double molarConcentration, double averageResponse)
            {
                MolarConcentration = molarConcentration;
                AverageResponse = averageResponse;
            }
        }

        /// <summary>
        /// A response counts as valid up to 120% of the expected maximum. For example, expectedRmax
        /// 50 allows responses up to 60.
        /// </summary>
        public const double ExpectedRmaxFactor = 1.2;
    }
}
