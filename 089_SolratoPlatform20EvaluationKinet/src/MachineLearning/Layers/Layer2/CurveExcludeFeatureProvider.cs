/*
 * Turns a series of kinetic curves into rows of 31 float features for a model that learns and
 * predicts whether each sample curve carries the "Excluded" marker. Training rows come from
 * CreateTrainInput, which runs the shared CalculateTrainInput pipeline and labels each row from
 * the marker provider. Prediction takes two calls in order: CreatePrePredictInput builds the full
 * feature rows once, then CreatePredictInput rebuilds only the continuous-order chi² and
 * prediction-error features from the current exclusions and writes them into copies of those rows.
 * CalculatePrerequisites is shared by both paths and yields the series-wide maximum amplitude, the
 * curve data lookup and the two per-curve values that prediction replaces.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.FeatureValueCalculators;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2
{
    /// <summary>
    /// Holds no state per series; the marker provider is the only field, and every other value is
    /// rebuilt on each call.
    /// </summary>
    internal sealed class CurveExcludeFeatureProvider : ICurveExcludeFeatureProvider
    {
        #region Private members

        /// <summary>
        /// Position of the chi² feature in the 31-element row; it must match its place in
        /// CalculateFeatures1 and in FeatureNamesStatic.
        /// </summary>
        private const int ContinuousOrderChi2ByMaxAffinityRange2Index = 10;
        /// <summary>
        /// Position of the prediction-error feature, the last entry that CalculateFeatures1
        /// produces.
        /// </summary>
        private const int ContinuousOrderPredictionErrorIndex = 19;

        /// <summary>
        /// Supplies the "Excluded" label for training rows and the current markers to the
        /// continuous-order calculation used before prediction.
        /// </summary>
        private readonly IKinMarkerProvider _kinMarkerProvider;

        #endregion



        #region Public members

        /// <summary>
        /// Order matches the id values built in CalculateTrainInput: run, group, then curve key. A
        /// new array is returned on each access.
        /// </summary>
        public IReadOnlyList<string> TrainIdNames => new[] {"RunName", "GroupKey", "CurveKey"};

        /// <summary>
        /// The training id without its first value; CreatePrePredictInput drops that value with
        /// Skip(1) to match this layout.
        /// </summary>
        public IReadOnlyList<string> PredictIdNames => new[] {"GroupKey", "CurveKey"};

        public IReadOnlyList<string> LabelNames => new[] {"Curve marker: Excluded"};

        /// <summary>
        /// Training and prediction rows must have exactly this many values, which
        /// CalculateTrainInput checks for every curve.
        /// </summary>
        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        public CurveExcludeFeatureProvider(IKinMarkerProvider kinMarkerProvider)
        {
            _kinMarkerProvider = kinMarkerProvider;
        }

        /// <summary>
        /// The order penalties and fits here are based on the curves that are currently excluded,
        /// and the expected Rmax is passed explicitly. The result is lazy, so the precondition
        /// check and the feature work run only when the sequence is enumerated.
        /// </summary>
        public IEnumerable<ITrainInputWithId> CreateTrainInput(ICurveExcludeSeriesModel curveExcludeSeriesModel)
        {
            (IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> orderPenaltyMap, IReadOnlyDictionary<IKey, FitModels.FitModelAffinity> orderFitMap) =
                ContinuousOrderPenaltyCalculator.CalculateWithCurrentExcludedCurves(curveExcludeSeriesModel, curveExcludeSeriesModel.SeriesData.ExpectedRmax);

            return CalculateTrainInput(curveExcludeSeriesModel, orderPenaltyMap, orderFitMap);
        }

        /// <summary>
        /// This method doesn't provide any features values yet.
        /// </summary>
        public IEnumerable<ITrainInputWithId> CreateTrainInputWithoutFeatures(IFeatureSeriesModel seriesModel)
        {
            // Produces one row per globally included sample curve, with a label but an empty
            // feature array, so that only ids and labels can be collected.
            foreach (IKinCurveModel curve in seriesModel.AllGloballyIncludedSampleCurves)
            {
                bool[] labels = {_kinMarkerProvider.Excluded(curve.CurveKey)};
                yield return TrainInputWithIdFactory.Create(RowIdentifierFactory.Create(new []{ seriesModel.RunName, seriesModel.GroupKey, curve.CurveKey.AsString()}), labels, Array.Empty<float>());
            }
        }

        /// <summary>
        /// The continuous order is calculated from the marker provider with the flag set to false.
        /// The features built here hold chi² and prediction-error values that CreatePredictInput
        /// replaces later.
        /// </summary>
        public IEnumerable<IPredictInputWithKey> CreatePrePredictInput(ICurveExcludeSeriesModel curveExcludeSeriesModel)
        {
            (IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> orderPenaltyMap, IReadOnlyDictionary<IKey, FitModels.FitModelAffinity> orderFitMap) =
                ContinuousOrderPenaltyCalculator.Calculate(curveExcludeSeriesModel, _kinMarkerProvider, false);

            // Zip pairs rows and curves by position. This works because CalculateTrainInput walks
            // AllGloballyIncludedSampleCurves in the same order and yields one row per curve.
            // Skip(1) removes the run id, so the row id becomes group key and curve key, and the
            // curve key is kept for the lookups in CreatePredictInput.
            return CalculateTrainInput(curveExcludeSeriesModel, orderPenaltyMap, orderFitMap)
                .Zip(curveExcludeSeriesModel.AllGloballyIncludedSampleCurves, (t, c) => new {TrainInput = t, Curve = c})
                .Select(p => PredictInputWithKeyFactory.Create(RowIdentifierFactory.Create(p.TrainInput.Id.Values.Skip(1).ToArray()), p.TrainInput.Features, p.Curve.CurveKey));
        }

        /// <summary>
        /// Expects the rows returned by CreatePrePredictInput for the same series. Every Key must
        /// be a curve in the included or globally-included-but-locally-excluded sets, or the
        /// dictionary lookups below throw.
        /// </summary>
        public IEnumerable<IPredictInput> CreatePredictInput(ICurveExcludeSeriesModel curveExcludeSeriesModel, IEnumerable<IPredictInputWithKey> prePredictInputs)
        {
            // Only the two maps from the prerequisites are used here; the other tuple parts are
            // discarded.
            IReadOnlyDictionary<IKey, FitModels.FitModelAffinity> orderFitMap = CurrentExcludedCurvesPredictionErrorProvider.Calculate(curveExcludeSeriesModel);

            (double? maxAffinityRangeRelResp, double? maxAmplitude, IReadOnlyDictionary<IKey, CurveDataModel> continuousOrderCurveDataMap,
                    IReadOnlyDictionary<IKey, double?> continuousOrderChi2ByMaxAffinityRange2ValueMap, IReadOnlyDictionary<IKey, double?> continuousOrderPredictionErrorValueMap) =
                CalculatePrerequisites(curveExcludeSeriesModel, orderFitMap);

            // ToList forces the work to run at once, so the fit map computed above is applied to
            // all rows right away.
            return prePredictInputs
                .Select(p => PredictInputFactory.Create(p.Id, CreatePredictFeatures(p.Features, continuousOrderChi2ByMaxAffinityRange2ValueMap[p.Key], continuousOrderPredictionErrorValueMap[p.Key])))
                .ToList();
        }

        /// <summary>
        /// ToArray copies the incoming features, so the pre-predict row stays unchanged. The input
        /// must have at least 20 values or the index writes throw.
        /// </summary>
        private static IReadOnlyList<float> CreatePredictFeatures(IEnumerable<float> prePredictFeatures, double? continuousOrderChi2ByMaxAffinityRange2Value, double? continuousOrderPredictionErrorValue)
        {
            float[] predictFeatures = prePredictFeatures.ToArray();
            predictFeatures[ContinuousOrderChi2ByMaxAffinityRange2Index] = Convert(continuousOrderChi2ByMaxAffinityRange2Value);
            predictFeatures[ContinuousOrderPredictionErrorIndex] = Convert(continuousOrderPredictionErrorValue);

            return predictFeatures;
        }

        #endregion



        #region Private and internal members

        /// <summary>
        /// The order of these names defines the column order. CalculateFeatures1 fills the first 20
        /// columns and CalculateFeatures2 fills the last 11, so any new feature must be added in
        /// both places at the same position.
        /// </summary>
        private static IReadOnlyList<string> FeatureNamesStatic { get; } = new List<string>
        {
            "Order penalty",
            "Slope based on association linear fit",
            "Stability early rel to binding late",
            "Stability late rel to series",
            "Max - min affinity range / Expected Rmax",
            "LRSD in affinity range",
            "Reference difference",
            "Binding late",
            "Median stability late rel to series",
            "Median slope based on association linear fit",
            "Chi² / (Max affinity range - min affinity range)² using continuous order penalty",
            "Max response in baseline region",
            "Association linear curve error",
            "Association curvature average error",
            "Association curvature max error",
            "Concentration / Max concentration",
            "Affinity range / Max affinity range",
            "Affinity range / Expected Rmax",
            "Continuous order penalty",
            "Prediction error using continuous order penalty",
            "Stability late vs max SL",
            "Standard deviation for replicates normalized with average",
            "Restricted continuous order penalty",
            "Stability late rel to stability early",
            "Affinity range position",
            "Stability late relative association increase",
            "Dissociation curvature average error",
            "Dissociation curvature max error",
            "Continuous order penalty stability early",
            "Continuous order penalty stability late",
            "Continuous order penalty middle dissociation",
        };

        /// <summary>
        /// This is an iterator: the single-affinity-point check and every calculation run only when
        /// the result is first enumerated. The result yields one labelled row per globally included
        /// sample curve.
        /// </summary>
        private IEnumerable<ITrainInputWithId> CalculateTrainInput(ICurveExcludeSeriesModel curveExcludeSeriesModel, IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> orderPenaltyMap, IReadOnlyDictionary<IKey, FitModels.FitModelAffinity> orderFitMap)
        {
            // Every feature below reads one affinity point per curve, so a series without exactly
            // one non-null point in each curve is rejected.
            if (!curveExcludeSeriesModel.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
            {
                throw new InvalidOperationException("Single cycle affinity is not supported.");
            }

            (double? maxAffinityRangeRelResp, double? maxAmplitude, IReadOnlyDictionary<IKey, CurveDataModel> curveDataMap,
                IReadOnlyDictionary<IKey, double?> continuousOrderChi2ByMaxAffinityRange2ValueMap, IReadOnlyDictionary<IKey, double?> continuousOrderPredictionErrorValueMap) =
                CalculatePrerequisites(curveExcludeSeriesModel, orderFitMap);

            // The penalty map is indexed for every globally included sample curve in the loop, so
            // it must contain each of them.
            IReadOnlyDictionary<IKey, double> penaltyMap = CurveExcludePenaltyMapProvider.Calculate(curveExcludeSeriesModel);
            SeriesDataModel seriesData = curveExcludeSeriesModel.SeriesData;

            // The "Restricted continuous order penalty" column uses the flag set to true, unlike
            // the other continuous-order maps in this method.
            Dictionary<IKey, ContinuousOrderPenaltyAndIsValid> restrictedContinuousOrderPenaltyResults =
                ContinuousOrderPenaltyCalculator.CalculateContinuousOrderPenalty(curveExcludeSeriesModel, seriesData.ExpectedRmax, true);

            // Curves that are excluded only locally still take part in the three continuous-order
            // penalties below, next to the included curves.
            List<CurveDataModel> allIncludedAndGloballyIncludedButLocallyExcludedSampleCurves = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).ToList();

            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> stabilityEarlyContinuousOrderPenalty =
                ContinuousOrderPenaltyCalculator.CalculateStabilityEarly(allIncludedAndGloballyIncludedButLocallyExcludedSampleCurves, seriesData.ExpectedRmax);
            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> stabilityLateContinuousOrderPenalty =
                ContinuousOrderPenaltyCalculator.CalculateStabilityLate(allIncludedAndGloballyIncludedButLocallyExcludedSampleCurves, seriesData.ExpectedRmax);
            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> middleDissociationContinuousOrderPenalty =
                ContinuousOrderPenaltyCalculator.CalculateMiddleDissociation(allIncludedAndGloballyIncludedButLocallyExcludedSampleCurves, seriesData.ExpectedRmax);

            // ToDictionary throws if two curves share a key. The map gives each curve its own fit,
            // and the list gives series-wide medians.
            var associationLinearFitResultsMap = curveExcludeSeriesModel.AllGloballyIncludedSampleCurves
                .ToDictionary(c => c.CurveKey, AssociationLinearFitCalculator.Fit);
            List<AssociationLinearFitResults> associationLinearFitResultsList = associationLinearFitResultsMap.Values.ToList();

            double? maxStabilityLateResponse = MathProvider.CalculateMaxStabilityLateRelResp(seriesData);
            IReadOnlyDictionary<IKey, double?> replicateNormalizedStandardDeviationsForCurves = StdForReplicates.CalculateNormalizedStandardDeviation(curveExcludeSeriesModel);

            // Both exponential fits are done per curve inside the loop. The series-wide values
            // above are computed once and reused.
            foreach (IKinCurveModel curve in curveExcludeSeriesModel.AllGloballyIncludedSampleCurves)
            {
                var associationExpFitResults = AssociationExpFitCalculator.Fit(curve);
                var dissociationExpFitResults = DissociationExpFitCalculator.Fit(curve);

                // Sets a lower bound of 1 on the maximum. Repeating this for each curve gives the
                // same value, because the operation is idempotent. A null maximum stays null, and
                // the features that use it get NaN.
                if (maxAffinityRangeRelResp != null)
                {
                    maxAffinityRangeRelResp = Math.Max(1, maxAffinityRangeRelResp.Value);
                }

                // Limits the range to [1, ExpectedRmax]: a maximum of 45 with Rmax 30 gives 30,
                // and 0.5 first becomes 1. Without an expected Rmax the floored maximum is kept.
                double? maxLimitedToExpectedRmaxAffinityRange = maxAffinityRangeRelResp;
                if (maxLimitedToExpectedRmaxAffinityRange != null)
                {
                    if (seriesData.ExpectedRmax.HasValue)
                    {
                        maxLimitedToExpectedRmaxAffinityRange = Math.Min(seriesData.ExpectedRmax.Value, Math.Max(1, maxLimitedToExpectedRmaxAffinityRange.Value));
                    }
                }

                // The same clamp as in CalculatePrerequisites, for example amplitude 120 with Rmax
                // 80 gives 80. The unclamped maxAmplitude is still passed separately to the
                // Rmax-relative amplitude feature.
                double? maxLimitedToExpectedRmaxAmplitude = maxAmplitude;
                if (maxLimitedToExpectedRmaxAmplitude != null)
                {
                    if (seriesData.ExpectedRmax.HasValue)
                    {
                        maxLimitedToExpectedRmaxAmplitude = Math.Min(seriesData.ExpectedRmax.Value, Math.Max(1, maxLimitedToExpectedRmaxAmplitude.Value));
                    }
                }

                // Throws if a globally included sample curve is in neither the included nor the
                // locally excluded curve sets.
                var curveData = curveDataMap[curve.CurveKey];
                // The factor comes from this curve's binding-late response together with the
                // expected Rmax, and it scales most of the response-based features in both lists.
                double? responseNormalizationFactor = MathProvider.CalculateNormalizationFactor(curveData.SampleReportPoints.BindingLate.RelativeResponse, seriesData.ExpectedRmax);

                // Returns the first 20 columns. Columns 10 and 19 are the values precomputed in
                // CalculatePrerequisites.
                var features1 = CalculateFeatures1(seriesData, curveData, penaltyMap[curve.CurveKey], orderPenaltyMap, maxAffinityRangeRelResp, maxAmplitude, associationLinearFitResultsMap[curve.CurveKey],
                    associationLinearFitResultsList, associationExpFitResults, maxLimitedToExpectedRmaxAffinityRange, maxLimitedToExpectedRmaxAmplitude, responseNormalizationFactor,
                    continuousOrderChi2ByMaxAffinityRange2ValueMap[curve.CurveKey], continuousOrderPredictionErrorValueMap[curve.CurveKey]);

                var features2 = CalculateFeatures2(seriesData, curveData, restrictedContinuousOrderPenaltyResults, dissociationExpFitResults, maxStabilityLateResponse,
                    replicateNormalizedStandardDeviationsForCurves[curve.CurveKey], curveExcludeSeriesModel.AffinityRangePosition, stabilityEarlyContinuousOrderPenalty, stabilityLateContinuousOrderPenalty, middleDissociationContinuousOrderPenalty, responseNormalizationFactor);

                // The combined count is checked against the names, so a feature added to one list
                // but not to FeatureNamesStatic stops training at once.
                features1.AddRange(features2);
                if (features1.Count != FeatureNames.Count)
                {
                    throw new InvalidOperationException("Invalid calculated number of features.");
                }

                // One label per row, matching the single name in LabelNames.
                bool[] labels = {_kinMarkerProvider.Excluded(curve.CurveKey)};
                yield return TrainInputWithIdFactory.Create(RowIdentifierFactory.Create(new []{ curveExcludeSeriesModel.RunId, curveExcludeSeriesModel.GroupKey, curve.CurveKey.AsString()}), labels, features1);
            }
        }

        /// <summary>
        /// Used by both training and prediction, so the chi² and prediction-error values are
        /// computed the same way and depend only on the fit map passed in.
        /// </summary>
        private static (double? maxAffinityRangeRelResp, double? maxAmplitude, IReadOnlyDictionary<IKey, CurveDataModel> curveDataMap,
            IReadOnlyDictionary<IKey, double?> continuousOrderChi2ByMaxAffinityRange2ValueMap, IReadOnlyDictionary<IKey, double?> continuousOrderPredictionErrorValueMap) CalculatePrerequisites(
            ICurveExcludeSeriesModel curveExcludeSeriesModel,
            IReadOnlyDictionary<IKey, FitModels.FitModelAffinity> orderFitMap)
        {
            // Each extreme may be null. The lifted subtraction below then makes maxAmplitude null,
            // and its features become NaN.
            double? maxAffinityRangeRelResp = MathProvider.CalculateMaxAffinityRangeRelResp(curveExcludeSeriesModel);
            double? minAffinityRangeRelResp = MathProvider.CalculateMinAffinityRangeRelResp(curveExcludeSeriesModel);

            double? maxAmplitude = maxAffinityRangeRelResp - minAffinityRangeRelResp;

            var seriesData = curveExcludeSeriesModel.SeriesData;
            // Clamps to [1, ExpectedRmax] only when both the amplitude and the expected Rmax are
            // present. For example, 0.4 with Rmax 50 gives 1.
            double? maxLimitedToExpectedRmaxAmplitude = maxAmplitude;
            if (maxLimitedToExpectedRmaxAmplitude != null)
            {
                if (seriesData.ExpectedRmax != null)
                {
                    maxLimitedToExpectedRmaxAmplitude = Math.Min(seriesData.ExpectedRmax.Value, Math.Max(1, maxLimitedToExpectedRmaxAmplitude.Value));
                }
            }

            // The lookup covers included curves and globally included but locally excluded curves.
            // A key found in both sets would make ToDictionary throw.
            var curveDataMap = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves).ToDictionary(c => c.CurveKey, c => c);
            // The chi² value is scaled by the clamped amplitude, not by the raw max-minus-min.
            Dictionary<IKey, double?> continuousOrderChi2ByMaxAffinityRange2ValueMap = curveDataMap.ToDictionary(p => p.Key, p => ContinuousOrderChi2ByMaxAffinityRange2.Calculate(orderFitMap, maxLimitedToExpectedRmaxAmplitude, p.Value.CurveKey));
            Dictionary<IKey, double?> continuousOrderPredictionErrorValueMap = curveDataMap.ToDictionary(p => p.Key, p => ContinuousOrderPredictionError.Calculate(orderFitMap, p.Value, curveExcludeSeriesModel.SeriesData.ExpectedRmax));

            return (maxAffinityRangeRelResp, maxAmplitude, curveDataMap, continuousOrderChi2ByMaxAffinityRange2ValueMap, continuousOrderPredictionErrorValueMap);
        }

        /// <summary>
        /// Entries are in column order 0 to 19. A null result from any calculator becomes NaN in
        /// the output.
        /// </summary>
        private static List<float> CalculateFeatures1(SeriesDataModel seriesData, CurveDataModel curveData, double penalty, IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> orderPenaltyMap, double? maxAffinityRangeRelResp,
            double? maxAmplitude, AssociationLinearFitResults associationLinearFitResults, IReadOnlyList<AssociationLinearFitResults> associationLinearFitResultsList, ExpFitResults associationExpFitResults, double? maxLimitedToExpectedRmaxAffinityRange,
            double? maxLimitedToExpectedRmaxAmplitude, double? responseNormalizationFactor, double? continuousOrderChi2ByMaxAffinityRange2Value, double? continuousOrderPredictionErrorValue)
        {
            var list = new List<double?>
            {
                OrderPenalty.Calculate(penalty),
                AssocLinearSlope.Calculate(responseNormalizationFactor, associationLinearFitResults),
                StabilityEarlyRelToBindingLate.Calculate(curveData, responseNormalizationFactor),
                StabilityLateRelToSeries.Calculate(seriesData, curveData.CurveKey, responseNormalizationFactor),
                AffinityAmplitudeByExpectedRmaxForCE.Calculate(seriesData.ExpectedRmax, maxAmplitude),
                LRSDInAffinityRange.Calculate(curveData.AffinityPoint),
                RefDifference.Calculate(seriesData, curveData.CurveKey),
                BindingLate.Calculate(curveData),
                MedianStabilityLateRelToSeries.Calculate(seriesData, curveData.CurveKey, maxLimitedToExpectedRmaxAffinityRange),
                AssocLinearMedianSlope.Calculate(associationLinearFitResultsList, maxLimitedToExpectedRmaxAmplitude),
                continuousOrderChi2ByMaxAffinityRange2Value,
                MaxBaseline.Calculate(responseNormalizationFactor, curveData),
                AssocLinearError.Calculate(responseNormalizationFactor, associationLinearFitResults),
                AssocCurvatureAverageError.Calculate(responseNormalizationFactor, associationExpFitResults),
                AssocCurvatureMaxError.Calculate(responseNormalizationFactor, associationExpFitResults),
                ConcByMaxConc.Calculate(seriesData, curveData),
                AffinityRangeByMaxAffinityRange.Calculate(curveData.AffinityPoint, maxAffinityRangeRelResp),
                AffinityRangeByExpectedRmax.Calculate(curveData.AffinityPoint, seriesData.ExpectedRmax),
                ContinuousOrderPenalty.Calculate(orderPenaltyMap, curveData.CurveKey),
                continuousOrderPredictionErrorValue
            };

            // The inline cast gives the same result as Convert: null becomes NaN, and the other
            // values are narrowed to float.
            return list.ConvertAll(v => (float) (v ?? double.NaN));
        }

        /// <summary>
        /// Returns columns 20 to 30, in the same order as the last 11 names in FeatureNamesStatic.
        /// </summary>
        private static IEnumerable<float> CalculateFeatures2(SeriesDataModel seriesData, CurveDataModel curveData, IDictionary<IKey, ContinuousOrderPenaltyAndIsValid> restrictedContinuousOrderPenaltyMap,
            ExpFitResults dissociationExpFitResults, double? maxStabilityLateResponse, double? replicateNormalizedStd, RelativePosition affinityRangePosition,
            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> stabilityEarlyContinuousOrderPenalty, IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> stabilityLateContinuousOrderPenalty,
            IReadOnlyDictionary<IKey, ContinuousOrderPenaltyAndIsValid> middleDissociationContinuousOrderPenalty, double? responseNormalizationFactor)
        {
            var list = new List<double?>
            {
                StabilityLateRatio.Calculate(curveData, maxStabilityLateResponse),
                StdForReplicates.Calculate(replicateNormalizedStd),
                RestrictedContinuousOrderPenalty.Calculate(restrictedContinuousOrderPenaltyMap, curveData.CurveKey),
                StabilityLateRelToStabilityEarly.Calculate(curveData),
                AffinityRangePositionFeature.Calculate(affinityRangePosition),
                StabilityLateRelativeAssociationIncrease.Calculate(seriesData, curveData.CurveKey, responseNormalizationFactor),
                DissociationCurvatureAverageError.Calculate(responseNormalizationFactor, dissociationExpFitResults),
                DissociationCurvatureMaxError.Calculate(responseNormalizationFactor, dissociationExpFitResults),
                ContinuousOrderPenaltyStabilityEarly.Calculate(stabilityEarlyContinuousOrderPenalty, curveData.CurveKey),
                ContinuousOrderPenaltyStabilityLate.Calculate(stabilityLateContinuousOrderPenalty, curveData.CurveKey),
                ContinuousOrderPenaltyMiddleDissociation.Calculate(middleDissociationContinuousOrderPenalty, curveData.CurveKey),
            };

            return list.ConvertAll(Convert);
        }

        /// <summary>
        /// Maps a missing value to NaN, not zero, so the model can tell a feature that could not be
        /// computed apart from a real zero.
        /// </summary>
        private static float Convert(double? value)
        {
            return (float) (value ?? double.NaN);
        }

        #endregion
    }
}
