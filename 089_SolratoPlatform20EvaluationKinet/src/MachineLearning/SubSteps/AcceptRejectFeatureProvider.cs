/*
 * Turns an affinity series into a fixed-length vector of float features for a machine-learning
 * model that predicts acceptance and classification labels, and builds matching training rows that
 * carry those labels. CreatePredictInput checks that the series has a single-injection
 * steady-state affinity fit, builds series and fit data through the injected factories, and passes
 * them to CalculateFeatures, which runs one Calculate method per entry of FeatureNamesStatic, in
 * the same order. CreateTrainInput reuses that path and adds an accepted flag followed by one flag
 * per type in AcceptRejectClassificationTypes, in the order LabelNames gives. The blank standard
 * deviation is stored state, so UpdateStandardDeviationBlanks must run before predictions for
 * Calculate11 to see a real value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.BelbeZo;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal sealed class AcceptRejectFeatureProvider : ISeriesFeatureProvider
    {
        /// <summary>
        /// Every assignable classification type except ConstantRmax, fixed once per process; its
        /// order sets the positions of the classification labels in both LabelNames and
        /// CreateTrainInput.
        /// </summary>
        public static readonly IReadOnlyCollection<ClassificationType> AcceptRejectClassificationTypes =
            ClassificationTypeHelper.AssignableValues
                .Where(c => c != ClassificationType.ConstantRmax)
                .ToArray();

        private readonly ISeriesDataModelFactory _seriesDataModelFactory;
        private readonly IFitDataModelFactory _fitDataModelFactory;
        private readonly IStandardDeviationBlanksCalculator _standardDeviationBlanksCalculator;

        /// <summary>
        /// Stays null until UpdateStandardDeviationBlanks is called, and then keeps the last
        /// calculated value for every later prediction until the next update.
        /// </summary>
        private double? _standardDeviationBlanks;

        /// <summary>
        /// Built fresh on each access: the first name belongs to the accepted flag and the rest
        /// follow AcceptRejectClassificationTypes, so the names line up one to one with the label
        /// list from CreateTrainInput.
        /// </summary>
        public IReadOnlyList<string> LabelNames =>
            AcceptRejectClassificationTypes.Select(ClassificationTypeDisplayNames.ToDisplayName)
                .Prepend("Acceptance state: Accepted")
                .ToList();

        public IReadOnlyList<string> FeatureNames => FeatureNamesStatic;

        /// <summary>
        /// The order here must match the order of values in CalculateFeatures, since a feature is
        /// identified only by its position; CreatePredictInput compares the two counts but cannot
        /// detect a reordering.
        /// </summary>
        public static IReadOnlyList<string> FeatureNamesStatic { get; } = new[]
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
            FeatureName11,
            FeatureName12,
            FeatureName14,
            FeatureName15,
            FeatureName16,
            FeatureName17,
            FeatureName18,
            FeatureName19,
            FeatureName20,
            FeatureName21
        };

        private const string FeatureName1 = "Rmax / Expected Rmax";
        private const string FeatureName2 = "Stability late/max(0.1,abs(affinity range))";
        private const string FeatureName3 = "Reference stability late";
        private const string FeatureName4 = "Reference assoc slope";
        private const string FeatureName5 = "Max affinity range / Expected Rmax";
        private const string FeatureName6 = "Chi² / Max affinity range²";
        private const string FeatureName7 = "KD / Max conc";
        private const string FeatureName8 = "Points below KD / Points total";
        private const string FeatureName9 = "Assoc slope avg";

        private const string FeatureName11 = "Max affinity range / SD blanks";

        private const string FeatureName12 = "Baseline difference";

        private const string FeatureName14 = "Rmax fitted or constant";
        private const string FeatureName15 = "Offset/Expected Rmax";
        private const string FeatureName16 = "Number of excluded sensorgrams";
        private const string FeatureName17 = "Offset fitted or constant";
        private const string FeatureName18 = "KD (fitted Rmax) / KD (constant Rmax)";

        private const string FeatureName19 = "Max affinity range";

        private const string FeatureName20 = "Number of included sensorgrams";

        private const string FeatureName21 = "Offset";

        public AcceptRejectFeatureProvider(
            ISeriesDataModelFactory seriesDataModelFactory,
            IFitDataModelFactory fitDataModelFactory,
            IStandardDeviationBlanksCalculator standardDeviationBlanksCalculator)
        {
            _seriesDataModelFactory = seriesDataModelFactory;
            _fitDataModelFactory = fitDataModelFactory;
            _standardDeviationBlanksCalculator = standardDeviationBlanksCalculator;
        }

        /// <summary>
        /// Refreshes the shared blank standard deviation from the calculator; call it whenever the
        /// blank data behind it changes, because CreatePredictInput only reads the stored value.
        /// </summary>
        public void UpdateStandardDeviationBlanks()
        {
            _standardDeviationBlanks = _standardDeviationBlanksCalculator.Calculate();
        }

        public ITrainInputWithId CreateTrainInput(SeriesModel seriesModel)
        {
            // Goes through the full prediction path, so the same preconditions apply and a series
            // without a single-injection steady-state affinity fit throws here too.
            var predictInput = CreatePredictInput(seriesModel);

            // A one-element sequence holding the accepted flag, so it can be concatenated ahead of
            // the classification flags.
            IEnumerable<bool> labels = Enumerable.Repeat(
                seriesModel.AcceptanceState == AcceptanceState.Accepted,
                1);

            // A set makes each membership check below cheap, and duplicate assigned types collapse
            // to a single true flag.
            var allAssignedTypes = new HashSet<ClassificationType>(seriesModel.MachineLearning.Classifications.AllAssignedTypes);
            // One flag per type in AcceptRejectClassificationTypes, true when the series has that
            // type assigned; ConstantRmax is never part of the labels even when assigned.
            List<bool> additionalLabels = AcceptRejectClassificationTypes.Select(c => allAssignedTypes.Contains(c)).ToList();
            List<bool> labelList = labels.Concat(additionalLabels).ToList();

            return TrainInputWithIdFactory.Create(seriesModel.RunName, seriesModel.GroupKey, labelList, predictInput.Features);
        }

        public IPredictInput CreatePredictInput(SeriesModel seriesModel)
        {
            // The checks run in this order and each throws InvalidOperationException, so the first
            // unmet condition decides the message the caller sees.
            if (!seriesModel.FitExistsAffinity)
            {
                throw new InvalidOperationException("Affinity fit is not available.");
            }

            if (!MachineLearningFitHelper.IsCurrentSteadyState(seriesModel))
            {
                throw new InvalidOperationException("Only the 'Steady state affinity' fitting model is supported.");
            }

            // Only series with exactly one injection pass; any other count, including zero, is
            // rejected.
            if (seriesModel.MaxNoInjections != 1)
            {
                throw new InvalidOperationException("Single cycle affinity is not supported.");
            }

            var seriesData = _seriesDataModelFactory.Create(seriesModel);
            var fitData = _fitDataModelFactory.Create(seriesModel);

            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;
            var baselineDifference = seriesModel.MachineLearning.BaselineDifference;
            // Copied once so every feature of this call uses the same value.
            var standardDeviationBlanks = _standardDeviationBlanks;

            var features = CalculateFeatures(
                seriesModel,
                seriesData,
                fitData,
                expectedRmax,
                baselineDifference,
                standardDeviationBlanks);

            // Guards against CalculateFeatures and FeatureNamesStatic drifting apart in length,
            // which would misalign the model's inputs.
            if (features.Count != FeatureNames.Count)
            {
                throw new InvalidOperationException("Invalid calculated number of features.");
            }

            // Predictions are keyed by the series group key, which CreateTrainInput also uses
            // alongside the run name.
            return PredictInputFactory.Create(
                PredictKeyFactory.CreateStringKey(seriesModel.GroupKey),
                features);
        }

        private static List<float> CalculateFeatures(
            SeriesModel seriesModel,
            SeriesDataModel seriesData,
            FitDataModel fitData,
            double? expectedRmax,
            double? baselineDifference,
            double? standardDeviationBlanks)
        {
            // Every Calculate method returns a nullable double, so missing or undefined features
            // stay null until the final conversion.
            var values = new List<double?>
            {
                // 1
                Calculate1(fitData, expectedRmax),

                // 2
                Calculate2(seriesData),

                // 3
                Calculate3(seriesData),

                // 4
                Calculate4(seriesData),

                // 5
                Calculate5(seriesData, expectedRmax),

                // 6
                Calculate6(seriesData, fitData),

                // 7
                Calculate7(seriesData, fitData),

                // 8
                Calculate8(seriesData, fitData),

                // 9
                Calculate9(seriesData),

                // 11
                Calculate11(seriesData, standardDeviationBlanks),

                // 12
                Calculate12(baselineDifference),

                // 14
                Calculate14(seriesModel),

                // 15
                Calculate15(seriesModel, expectedRmax),

                // 16
                Calculate16(seriesData),

                // 17
                Calculate17(seriesModel),

                // 18
                Calculate18(seriesModel),

                // 19
                Calculate19(seriesData),

                // 20
                Calculate20(seriesModel),

                // 21
                Calculate21(seriesModel)
            };

            // Null becomes NaN before narrowing to float, so the model sees NaN for a missing
            // feature; a double beyond float range narrows to infinity.
            return values.ConvertAll(v => (float)(v ?? double.NaN));
        }

        /// <summary>
        /// Rmax / Expected Rmax
        /// </summary>
        private static double? Calculate1(FitDataModel fitData, double? expectedRmax)
        {
            return Divide(fitData.Rmax, expectedRmax);
        }

        /// <summary>
        /// Stability late/max(0.1,abs(affinity range))
        /// </summary>
        private static double? Calculate2(SeriesDataModel seriesData)
        {
            // Only the included curves at the highest concentration count here.
            IEnumerable<CurveDataModel> largestConcentrationCurves = GetCurvesWithMaxConcentration(seriesData);

            var sampleStabilityLates = new List<double>();

            foreach (ReportPointsDataModel largestConcentrationCurve in largestConcentrationCurves.Select(c => c.SampleReportPoints))
            {
                ReportPointDataModel v0 = largestConcentrationCurve.StabilityLate;
                // Curves without a sample stability-late response are skipped, unlike Calculate3,
                // where one missing reference value makes the whole feature null.
                if (v0.RelativeResponse != null)
                {
                    sampleStabilityLates.Add((double)v0.RelativeResponse);
                }
            }

            if (!sampleStabilityLates.Any())
            {
                return null;
            }

            double? affinityRange = seriesData.MaxIncludedAffinityRangeResponse;

            if (affinityRange == null)
            {
                return null;
            }

            // The divisor never drops below 0.1: with an average of 0.5 and an affinity range of
            // 0.05, the result is 0.5 / 0.1 = 5 rather than 10.
            return sampleStabilityLates.Average() /
                   Math.Max(0.1, Math.Abs(affinityRange.Value));
        }

        /// <summary>
        /// Reference stability late
        /// </summary>
        private static double? Calculate3(SeriesDataModel seriesData)
        {
            IEnumerable<CurveDataModel> largestConcentrationCurves = GetCurvesWithMaxConcentration(seriesData);

            var referenceStabilityLates = new List<double>();

            foreach (ReportPointsDataModel largestConcentrationCurve in largestConcentrationCurves.Select(c => c.ReferenceReportPoints))
            {
                ReportPointDataModel v0 = largestConcentrationCurve.StabilityLate;
                // A single curve without a reference stability-late response makes the whole
                // feature null.
                if (v0.RelativeResponse == null)
                {
                    return null;
                }

                referenceStabilityLates.Add((double)v0.RelativeResponse);
            }

            // With no included curves there is nothing to average, and the feature is null.
            return referenceStabilityLates.Any() ? referenceStabilityLates.Average() : null;
        }

        /// <summary>
        /// Reference assoc slope
        /// </summary>
        private static double? Calculate4(SeriesDataModel seriesData)
        {
            IReadOnlyList<CurveDataModel> includedCurves = seriesData.IncludedCurves;

            var referenceAssocSlopes = new List<double>();

            foreach (ReportPointsDataModel curve in includedCurves.Select(c => c.ReferenceReportPoints))
            {
                ReportPointDataModel v0 = curve.BindingLate;
                ReportPointDataModel v1 = curve.BindingEarly;
                double? v2 = v0.RelativeResponse - v1.RelativeResponse;
                double? v3 = v0.Time - v1.Time;
                // The slope is null when either report point lacks a response or a time, or when
                // both points share a time, because Divide rejects a zero divisor.
                double? slope = Divide(v2, v3);
                // A single undefined slope makes the whole feature null, unlike Calculate9, which
                // skips such curves.
                if (slope == null)
                {
                    return null;
                }

                referenceAssocSlopes.Add(slope.Value);
            }

            // With no included curves the list is empty, and the feature is null.
            return referenceAssocSlopes.Any() ? referenceAssocSlopes.Max() : null;
        }

        /// <summary>
        /// Max affinity range / Expected Rmax
        /// </summary>
        private static double? Calculate5(SeriesDataModel seriesData, double? expectedRmax)
        {
            return Divide(seriesData.MaxIncludedAffinityRangeResponse, expectedRmax);
        }

        /// <summary>
        /// Chi² / Max affinity range²
        /// </summary>
        private static double? Calculate6(SeriesDataModel seriesData, FitDataModel fitData)
        {
            double? affinityRange = seriesData.MaxIncludedAffinityRangeResponse;
            // Squaring keeps the divisor non-negative; a zero or null range makes Divide return
            // null.
            double? affinityRange2 = affinityRange * affinityRange;

            return Divide(fitData.Chi2, affinityRange2);
        }

        /// <summary>
        /// KD / Max conc
        /// </summary>
        private static double? Calculate7(SeriesDataModel seriesData, FitDataModel fitData)
        {
            IReadOnlyList<CurveDataModel> includedCurves = seriesData.IncludedCurves;

            // Enumerable.Max throws on an empty sequence of doubles, so this check turns the empty
            // case into a null feature.
            if (!includedCurves.Any())
            {
                return null;
            }

            double maxConcentration = includedCurves.Max(c => c.ConcentrationInMolar);

            return Divide(fitData.KD, maxConcentration);
        }

        /// <summary>
        /// Points below KD / Points total
        /// </summary>
        private static double? Calculate8(SeriesDataModel seriesData, FitDataModel fitData)
        {
            if (fitData.KD == null)
            {
                return null;
            }

            IReadOnlyList<CurveDataModel> includedCurves = seriesData.IncludedCurves;

            if (!includedCurves.Any())
            {
                return null;
            }

            var concentrations = includedCurves.Select(c => c.ConcentrationInMolar).ToList();

            // Counts concentrations strictly below KD, with duplicates counted each time: for
            // 1e-9, 1e-8 and 1e-7 M with KD 5e-9 M, one of three is below, giving about 0.333.
            int belowKd = concentrations.Count(c => c < fitData.KD);
            int totalPoints = concentrations.Count;

            return belowKd / (double)totalPoints;
        }

        /// <summary>
        /// Assoc slope avg
        /// </summary>
        private static double? Calculate9(SeriesDataModel seriesData)
        {
            IReadOnlyList<CurveDataModel> includedCurves = seriesData.IncludedCurves;

            var assocSlopes = new List<double>(includedCurves.Count);

            foreach (ReportPointsDataModel curve in includedCurves.Select(c => c.SampleReportPoints))
            {
                ReportPointDataModel v0 = curve.BindingLate;
                ReportPointDataModel v1 = curve.BindingEarly;
                double? v2 = v0.RelativeResponse - v1.RelativeResponse;
                double? v3 = v0.Time - v1.Time;
                double? slope = Divide(v2, v3);
                // Curves whose slope cannot be formed are left out of the average rather than
                // voiding the feature.
                if (slope != null)
                {
                    assocSlopes.Add(slope.Value);
                }
            }

            if (!assocSlopes.Any())
            {
                return null;
            }

            return assocSlopes.Average();
        }

        /// <summary>
        /// Max affinity range / SD blanks
        /// </summary>
        private static double? Calculate11(SeriesDataModel seriesData, double? standardDeviationBlanks)
        {
            double? notFitted = Divide(seriesData.MaxIncludedAffinityRangeResponse, standardDeviationBlanks);

            // When the range or the blank standard deviation is null, or the latter is zero, the
            // feature falls back to the constant 10 instead of null; this includes the case where
            // UpdateStandardDeviationBlanks has not yet run.
            return notFitted ?? 10d;
        }

        /// <summary>
        /// Baseline difference
        /// </summary>
        private static double? Calculate12(double? baselineDifference)
        {
            return baselineDifference;
        }

        /// <summary>
        /// Rmax fitted or constant
        /// </summary>
        private static double? Calculate14(SeriesModel seriesModel)
        {
            // Encoded as 1 when Rmax is fixed in the current affinity fit model and 0 when it is
            // fitted.
            return IsFixed(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.Rmax) ? 1 : 0;
        }

        /// <summary>
        /// Offset/Expected Rmax
        /// </summary>
        private static double? Calculate15(SeriesModel seriesModel, double? expectedRmax)
        {
            double? offset = MachineLearningFitHelper.GetValue(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.offset);
            // Plain nullable division, not Divide: a null on either side gives null, but a zero
            // expected Rmax gives infinity or NaN, which reaches the model unchanged.
            return offset / expectedRmax;
        }

        /// <summary>
        /// Number of excluded sensorgrams
        /// </summary>
        private static double? Calculate16(SeriesDataModel seriesData)
        {
            IReadOnlyCollection<CurveDataModel> excluded = seriesData.GloballyIncludedButLocallyExcludedCurves;

            // Counts curves that are included globally but excluded locally.
            return excluded.Count;
        }

        /// <summary>
        /// Offset fitted or constant
        /// </summary>
        private static double? Calculate17(SeriesModel seriesModel)
        {
            // Encoded as 1 when the offset is fixed in the current affinity fit model and 0 when
            // it is fitted.
            return IsFixed(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.offset) ? 1 : 0;
        }

        /// <summary>
        /// KD (fitted Rmax) / KD (constant Rmax)
        /// </summary>
        private static double? Calculate18(SeriesModel seriesModel)
        {
            return seriesModel.MachineLearning.KdFittedRmaxDividedByKdConstantRmax;
        }

        /// <summary>
        /// Max affinity range
        /// </summary>
        private static double? Calculate19(SeriesDataModel seriesData)
        {
            return seriesData.MaxIncludedAffinityRangeResponse;
        }

        /// <summary>
        /// Number of included sensorgrams
        /// </summary>
        private static double? Calculate20(SeriesModel seriesModel)
        {
            // Taken from the series model rather than from the curve list in the series data
            // model.
            return seriesModel.TotalNoIncludedCurves;
        }

        /// <summary>
        /// Offset
        /// </summary>
        private static double? Calculate21(SeriesModel seriesModel)
        {
            return MachineLearningFitHelper.GetValue(seriesModel.CurrentFitModelAffinity, MachineLearningFitParameter.offset);
        }

        private static bool IsFixed(FitModel fitModel, MachineLearningFitParameter parameter)
        {
            // Reads the Fit state of the named parameter in the given fit model and compares it
            // with ParameterFit.Fixed.
            return MachineLearningFitHelper.GetParameter(fitModel, parameter).Fit == ParameterFit.Fixed;
        }

        private static double? Divide(double? a, double? b)
        {
            // The negated comparison also rejects a NaN divisor, since any comparison with NaN is
            // false; so Divide(6, 2) gives 3, while Divide(6, 0) and Divide(6, NaN) give null.
            if (a == null || b == null || !(Math.Abs(b.Value) > 0))
            {
                return null;
            }

            return a / b;
        }

        /// <summary>
        /// The returned sequence is lazy, so the filter runs each time a caller enumerates it.
        /// </summary>
        private static IEnumerable<CurveDataModel> GetCurvesWithMaxConcentration(SeriesDataModel seriesData)
        {
            IReadOnlyList<CurveDataModel> includedCurves = seriesData.IncludedCurves;

            // With no included curves none is returned, so Calculate2 and Calculate3 give null.
            // Concentrations are compared with exact equality, so only curves sharing the very
            // same maximum value are picked up.
            double maxConcentration = includedCurves.Select(c => c.ConcentrationInMolar).DefaultIfEmpty(0).Max();
            IEnumerable<CurveDataModel> curvesWithMaxConcentration = includedCurves.Where(c => Equals(c.ConcentrationInMolar, maxConcentration));
            return curvesWithMaxConcentration;
        }
    }
}
