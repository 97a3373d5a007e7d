/*
 * Turns a series of sample curves into one feature vector per curve, for a machine-learning model
 * whose single label is the curve's Excluded marker. The series model is wrapped twice: as a
 * SeriesDataModel from the factory, and as a CurveExcludeSeriesModel built with the fit-model
 * creator. Series-wide values are computed once per series: the penalty map, the prediction
 * errors, the maximum affinity-range response and chi². Thirteen features are then built for each
 * globally included sample curve. Several of them compare the curve with the median of the other
 * curves and scale by the maximum response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    /// <summary>
    /// Training and prediction share one code path, so a curve yields identical features in both;
    /// prediction keeps the key and drops the label.
    /// </summary>
    internal sealed class CurveExcludeFeatureProvider : ICurveFeatureProvider
    {
        /// <summary>
        /// Builds the SeriesDataModel used for the report-point lookups and the leave-one-out
        /// medians.
        /// </summary>
        private readonly ISeriesDataModelFactory _seriesDataModelFactory;
        /// <summary>
        /// Passed into every CurveExcludeSeriesModel this provider creates.
        /// </summary>
        private readonly IMachineLearningFitModelCreator _fitModelCreator;

        /// <summary>
        /// The order of these names must match the order of the values built in CalculateFeatures,
        /// because features are matched to names by position only.
        /// </summary>
        private const string FeatureName1 = "Order penalty";
        private const string FeatureName2 = "Assoc slope rel to series";
        private const string FeatureName3 = "Prediction error";
        private const string FeatureName4 = "Stability early rel to series";
        private const string FeatureName5 = "Stability late rel to series";
        private const string FeatureName6 = "Max affinity range/Expected Rmax";
        private const string FeatureName7 = "Slope in affinity range";
        private const string FeatureName8 = "LRSD in affinity range";
        private const string FeatureName9 = "Reference difference";
        private const string FeatureName10 = "Affinity range";
        private const string FeatureName11 = "Median stability late rel to series";
        private const string FeatureName12 = "Median assoc slope rel to series";
        private const string FeatureName13 = "Chi² / Max affinity range²";

        /// <summary>
        /// A new one-element array is allocated on each get; its single entry lines up with the one
        /// label written per curve.
        /// </summary>
        public IReadOnlyList<string> LabelNames =>
            new[]
            {
                "Curve marker: Excluded",
            };

        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        /// <summary>
        /// Holds thirteen names, and CreateKeyAndTrainInput checks each curve's feature count
        /// against this list.
        /// </summary>
        private static IReadOnlyList<string> FeatureNamesStatic { get; } =
            new List<string>
            {
                FeatureName1,
                FeatureName2,
                FeatureName3,
                FeatureName4,
                FeatureName5,
                FeatureName6,
                FeatureName7,
                FeatureName8,
                FeatureName9,
                FeatureName10,
                FeatureName11,
                FeatureName12,
                FeatureName13,
            };

        public CurveExcludeFeatureProvider(ISeriesDataModelFactory seriesDataModelFactory, IMachineLearningFitModelCreator fitModelCreator)
        {
            _seriesDataModelFactory = seriesDataModelFactory;
            _fitModelCreator = fitModelCreator;
        }

        /// <summary>
        /// Projects away the keys. Each enumeration of the result reruns the deferred per-curve
        /// computation.
        /// </summary>
        public IEnumerable<ITrainInputWithId> CreateTrainInput(SeriesModel seriesModel)
        {
            return CreateKeyAndTrainInput(seriesModel).Select(p => p.Item2);
        }

        /// <summary>
        /// Rebuilds the features through the same path as training, but passes the predict key
        /// instead of the label.
        /// </summary>
        public IEnumerable<IPredictInput> CreatePredictInput(SeriesModel seriesModel)
        {
            foreach (( IPredictKey key, ITrainInputWithId input ) in CreateKeyAndTrainInput(seriesModel))
            {
                yield return PredictInputFactory.Create(key, input.Features);
            }
        }

        /// <summary>
        /// The factory call and the wrapper construction run right away, while the returned
        /// iterator does its work only when enumerated.
        /// </summary>
        private IEnumerable<(IPredictKey, ITrainInputWithId)> CreateKeyAndTrainInput(SeriesModel seriesModel)
        {
            SeriesDataModel seriesData = _seriesDataModelFactory.Create(seriesModel);
            return CreateKeyAndTrainInput(seriesData, new CurveExcludeSeriesModel(seriesModel, _fitModelCreator));
        }

        /// <summary>
        /// This is an iterator, so the injection check and every series-wide calculation run on
        /// first enumeration, not at call time. An InvalidOperationException therefore appears
        /// where the result is consumed.
        /// </summary>
        private IEnumerable<(IPredictKey, ITrainInputWithId)> CreateKeyAndTrainInput(SeriesDataModel seriesData,
                                                                                     CurveExcludeSeriesModel seriesModel)
        {
            // The code goes on only when MaxNoInjections is exactly 1; any other count, including
            // 0, throws.
            if (seriesModel.MaxNoInjections != 1)
            {
                throw new InvalidOperationException("Single cycle affinity is not supported.");
            }

            // The penalty map is keyed by affinity point. Calculate1 looks it up with each curve's
            // single point, so every such point must be present in the map.
            IReadOnlyDictionary<AffinityPoint, double> penaltyMap = CurveExcludePenaltyMapProvider.Calculate(seriesModel);

            // Collects the keys of curves with a strictly positive penalty; zero or negative
            // penalties are left out. The HashSet also collapses any duplicate keys.
            var penalizedCurveKeys = new HashSet<IKey>(penaltyMap.Where(p => p.Value > 0.0).Select(p => p.Key.Curve.CurveKey));

            // The penalized keys go to the prediction-error provider, which uses them when
            // computing the errors and chi² below.
            var predictionErrorProvider = new CurveExcludePredictionErrorProvider(seriesModel, penalizedCurveKeys);
            IReadOnlyDictionary<IKey, double?> predictionErrorMap = predictionErrorProvider.Calculate();

            // This is the largest affinity-range response over all globally included sample
            // curves. It is the common divisor for features 2, 4, 5, 11 and 12, and its square
            // divides chi² for feature 13.
            double? maxAffinityRangeRelResp = CalculateMaxAffinityRangeRelResp(seriesModel);

            // This value is the same for every curve in the series, so it is computed once outside
            // the loop.
            double? maxAffinityRangeDividedByExpectedRmax = Calculate6(seriesModel, maxAffinityRangeRelResp);
            double? chi2 = predictionErrorProvider.CalculateChi2WithAllGloballyIncludedSampleCurves();

            // Each yielded curve must have exactly one affinity point, because features 1 and 3
            // call Single on it.
            foreach (KinCurveModel curveModel in seriesModel.AllGloballyIncludedSampleCurves)
            {
                List<float> features = CalculateFeatures(seriesData,
                                                         curveModel,
                                                         penaltyMap,
                                                         predictionErrorMap,
                                                         maxAffinityRangeRelResp,
                                                         maxAffinityRangeDividedByExpectedRmax,
                                                         chi2);

                // Guards the positional alignment between the computed values and FeatureNames.
                if (features.Count != FeatureNames.Count)
                {
                    throw new InvalidOperationException("Invalid calculated number of features.");
                }

                // A single label per curve, matching the single entry in LabelNames.
                var labels = new[]
                {
                    curveModel.Markers.Excluded,
                };

                // The key joins the group key and the curve key with a pipe. For example, group
                // "G1" and curve key "C7" give "G1|C7".
                IPredictKey key = PredictKeyFactory.CreateStringKey(seriesModel.GroupKey + "|" + curveModel.CurveKey.AsString());
                ITrainInputWithId trainInput = TrainInputWithIdFactory.Create(seriesModel.RunId, key.ToString(), labels, features);

                yield return (key, trainInput);
            }
        }

        /// <summary>
        /// Returns thirteen floats in FeatureNames order. A missing value never becomes NaN; it
        /// becomes 10.0.
        /// </summary>
        private static List<float> CalculateFeatures(SeriesDataModel seriesData,
                                                     KinCurveModel curveModel,
                                                     IReadOnlyDictionary<AffinityPoint, double> penaltyMap,
                                                     IReadOnlyDictionary<IKey, double?> predictionErrorMap,
                                                     double? maxAffinityRangeRelResp,
                                                     double? maxAffinityRangeDividedByExpectedRmax,
                                                     double? chi2)
        {
            // The sixth entry is the per-series value. The thirteenth divides chi² by the squared
            // maximum response; if that maximum is null, the lifted multiplication yields null and
            // so does the feature.
            var valuesNullable = new List<double?>
            {
                Calculate1(curveModel, penaltyMap),
                Calculate2(seriesData, curveModel, maxAffinityRangeRelResp),
                Calculate3(curveModel, predictionErrorMap),
                Calculate4(seriesData, curveModel, maxAffinityRangeRelResp),
                Calculate5(seriesData, curveModel, maxAffinityRangeRelResp),
                maxAffinityRangeDividedByExpectedRmax,
                Calculate7(curveModel),
                Calculate8(curveModel),
                Calculate9(seriesData, curveModel),
                Calculate10(curveModel),
                Calculate11(seriesData, curveModel, maxAffinityRangeRelResp),
                Calculate12(seriesData, curveModel, maxAffinityRangeRelResp),
                Calculate13(chi2, maxAffinityRangeRelResp * maxAffinityRangeRelResp),
            };

            // Each null is replaced by 10.0 before the narrowing cast to float. For example, a
            // null from Divide with a zero divisor becomes 10.0f.
            List<float> valuesSingle = valuesNullable.ConvertAll(v => (float)(v ?? 10.0));

            return valuesSingle;
        }

        /// <summary>
        /// Returns the penalty of the curve's only affinity point. Single throws if the curve has
        /// zero or several points, and the indexer throws if that point is missing from the map.
        /// </summary>
        private static double? Calculate1(KinCurveModel curveModel, IReadOnlyDictionary<AffinityPoint, double> penaltyMap)
        {
            // The point itself may be null, which makes this feature missing.
            if (curveModel.AffinityPoints.Single() == null )
            {
                return null;
            }

            return penaltyMap[curveModel.AffinityPoints.Single()];
        }

        /// <summary>
        /// The binding response gained between the early and late report points. For example, 5.0
        /// late and 3.0 early give 2.0; if either is null, the lifted subtraction yields null.
        /// </summary>
        private static double? Selector2(CurveDataModel c) => c.SampleReportPoints.BindingLate.RelativeResponse - c.SampleReportPoints.BindingEarly.RelativeResponse;

        /// <summary>
        /// The curve's binding gain minus the median gain of the other curves, divided by the
        /// maximum response. For example, a gain of 4, a median of 2 and a maximum of 20 give (4 −
        /// 2) / 20 = 0.1.
        /// </summary>
        private static double? Calculate2(SeriesDataModel seriesData, ICurveModel curveModel, double? maxAffinityRangeRelResp)
        {
            return CalculateDifference(seriesData, curveModel, Selector2, maxAffinityRangeRelResp);
        }

        /// <summary>
        /// The lookup uses the curve key taken from the affinity point, so the prediction-error map
        /// must contain that key or the indexer throws.
        /// </summary>
        private static double? Calculate3(KinCurveModel curveModel, IReadOnlyDictionary<IKey, double?> predictionErrorMap)
        {
            if (curveModel.AffinityPoints.Single() == null)
            {
                return null;
            }

            // The value in the map may itself be null, and a null value passes through as a
            // missing feature.
            return predictionErrorMap[curveModel.AffinityPoints.Single().Curve.CurveKey];
        }

        /// <summary>
        /// Early stability response, used by feature 4 as the curve's deviation from the series
        /// median.
        /// </summary>
        private static double? Selector4(CurveDataModel c) => c.SampleReportPoints.StabilityEarly.RelativeResponse;

        private static double? Calculate4(SeriesDataModel seriesData, ICurveModel curveModel, double? maxAffinityRangeRelResp)
        {
            return CalculateDifference(seriesData, curveModel, Selector4, maxAffinityRangeRelResp);
        }

        /// <summary>
        /// Late stability response, used both in feature 5's deviation and in feature 11's bare
        /// median.
        /// </summary>
        private static double? Selector5(CurveDataModel c) => c.SampleReportPoints.StabilityLate.RelativeResponse;

        private static double? Calculate5(SeriesDataModel seriesData, ICurveModel curveModel, double? maxAffinityRangeRelResp)
        {
            return CalculateDifference(seriesData, curveModel, Selector5, maxAffinityRangeRelResp);
        }

        /// <summary>
        /// Missing when either input is null or when ExpectedRmax is zero or NaN; see Divide.
        /// </summary>
        private static double? Calculate6(CurveExcludeSeriesModel seriesModel, double? maxAffinityRangeRelResp)
        {
            return Divide(maxAffinityRangeRelResp, seriesModel.MachineLearning.ExpectedRmax);
        }

        // 7
        private static double? Calculate7(KinCurveModel c) => c.AffinityPoints.Select(p => p?.Slope).Where(s => s.HasValue).Average();

        // 8
        private static double? Calculate8(KinCurveModel c) => c.AffinityPoints.Select(p => p?.Lrsd).Where(s => s.HasValue).Average();

        // 9
        private static double? Calculate9(SeriesDataModel seriesData, ICurveModel c)
        {
            // The median and spread come only from the other curves' reference responses, so the
            // curve being scored never shifts its own baseline.
            DoubleValuesCalculator calculator = CreateReferenceAffinityRangeResponseCalculator(seriesData, c.CurveKey);
            if (calculator is null)
            {
                return null;
            }

            // FindCurve throws if the curve key is absent from both curve lists of the data model.
            CurveDataModel curve = FindCurve(seriesData, c);
            double? currentResponse = curve.ReferenceReportPoints.AffinityRange.RelativeResponse;

            if (currentResponse is null)
            {
                return null;
            }

            // A non-finite median gives up the whole feature instead of producing an infinite
            // score.
            double median = calculator.Median();

            if (double.IsNaN(median) || double.IsInfinity(median))
            {
                return null;
            }

            // The scale has a floor of 0.1, and falls back to 0.1 when the standard deviation is
            // not finite. This keeps a near-constant series from blowing up the score.
            double loc = median;
            double standardDeviation = calculator.StandardDeviation();
            double scale = !double.IsNaN(standardDeviation) && !double.IsInfinity(standardDeviation)
                                       ? Math.Max(0.1, standardDeviation)
                                       : 0.1;

            // For example, a current response of 5, a median of 3 and a standard deviation of 0.05
            // give a scale of 0.1 and a result of (5 − 3) / 0.1 = 20.
            return (currentResponse.Value - loc) / scale;
        }

        // 10
        private static double? Calculate10(KinCurveModel c) => c.AffinityPoints.Select(p => p?.Response).Where(s => s.HasValue).Average();

        /// <summary>
        /// Unlike feature 5, this does not subtract the curve's own value. It is the median late
        /// stability of the other curves, divided by the maximum response.
        /// </summary>
        private static double? Calculate11(SeriesDataModel seriesData, ICurveModel curveModel, double? divisor)
        {
            CurveDataModel currentCurve = FindCurve(seriesData, curveModel);
            double? difference = Divide(CalculateSeriesMedian(seriesData, currentCurve, Selector5), divisor);
            return difference;
        }

        /// <summary>
        /// The median binding gain of the other curves, divided by the maximum response, without
        /// the curve's own gain.
        /// </summary>
        private static double? Calculate12(SeriesDataModel seriesData, ICurveModel curveModel, double? divisor)
        {
            CurveDataModel currentCurve = FindCurve(seriesData, curveModel);
            double? difference = Divide(CalculateSeriesMedian(seriesData, currentCurve, Selector2), divisor);
            return difference;
        }

        private static double? Calculate13(double? chi2, double? divisor)
        {
            return Divide(chi2, divisor);
        }

        /// <summary>
        /// The shared shape of features 2, 4 and 5: the curve's value minus the leave-one-out
        /// median, divided by the divisor. A null at any stage makes the result null.
        /// </summary>
        private static double? CalculateDifference(SeriesDataModel seriesData, ICurveModel curveModel, Func<CurveDataModel, double?> selector, double? divisor)
        {
            CurveDataModel currentCurve = FindCurve(seriesData, curveModel);
            double? curveResponse = selector(currentCurve);
            double? seriesResponse = CalculateSeriesMedian(seriesData, currentCurve, selector);
            double? difference = Difference(curveResponse, seriesResponse);
            double? divided = Divide(difference, divisor);
            return divided;
        }

        /// <summary>
        /// The median is taken over both the included and the globally included but locally
        /// excluded curves, leaving out the current curve and any null values.
        /// </summary>
        private static double? CalculateSeriesMedian(SeriesDataModel seriesData, CurveDataModel currentCurve, Func<CurveDataModel, double?> selector)
        {
            var values = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                                  .Where(c => !Equals(c.CurveKey, currentCurve.CurveKey))
                                  .Select(selector)
                                  .Where(d => d.HasValue)
                                  .Select(d => d.GetValueOrDefault())
                                  .ToList();

            // Returns null when no other curve has a value, for example in a one-curve series.
            if (!values.Any())
            {
                return null;
            }

            return CalculateMedian(values);
        }

        private static double CalculateMedian(IEnumerable<double> values)
        {
            var calculator = new DoubleValuesCalculator(values);
            return calculator.Median();
        }

        /// <summary>
        /// Null affinity points are skipped, and the result is null when no point remains.
        /// </summary>
        private static double? CalculateMaxAffinityRangeRelResp(CurveExcludeSeriesModel seriesModel)
        {
            var affinityPoints =
                seriesModel.AllGloballyIncludedSampleCurves.SelectMany(c => c.AffinityPoints)
                           .Where(p => p != null)
                           .ToList();

            if (!affinityPoints.Any())
            {
                return null;
            }

            return affinityPoints.Max(p => p.Response);
        }

        /// <summary>
        /// Returns null when either argument is null, or when the divisor is not strictly nonzero.
        /// The check !(|b| &gt; 0) is true for both 0 and NaN, so neither is ever used as a
        /// divisor.
        /// </summary>
        private static double? Divide(double? a, double? b)
        {
            if (a is null || b is null || !(Math.Abs(b.Value) > 0.0))
            {
                return null;
            }
            return a / b;
        }

        /// <summary>
        /// Null-propagating subtraction; any non-null values are subtracted as they stand, with no
        /// check for NaN.
        /// </summary>
        private static double? Difference(double? a, double? b)
        {
            if (a is null || b is null)
            {
                return null;
            }
            return a - b;
        }

        /// <summary>
        /// Applies the same leave-one-out filtering as CalculateSeriesMedian, to the reference
        /// affinity-range responses. It returns null instead of a calculator when no value remains.
        /// </summary>
        private static DoubleValuesCalculator CreateReferenceAffinityRangeResponseCalculator(SeriesDataModel seriesData, IKey curveKeyToSkip)
        {
            var values = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                                  .Where(c => !Equals(c.CurveKey, curveKeyToSkip))
                                  .Select(c => c.ReferenceReportPoints.AffinityRange.RelativeResponse)
                                  .Where(r => r.HasValue)
                                  .Select(r => r.Value)
                                  .ToList();

            if (!values.Any())
            {
                return null;
            }

            return new DoubleValuesCalculator(values);
        }

        /// <summary>
        /// Finds the curve by key across both lists using static Equals. First throws
        /// InvalidOperationException when no curve matches.
        /// </summary>
        private static CurveDataModel FindCurve(SeriesDataModel seriesData, ICurveModel curveModel)
        {
            return seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).First(c => Equals(c.CurveKey, curveModel.CurveKey));
        }
    }
}
