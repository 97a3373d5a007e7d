/*
 * Turns classifier predictions into local curve exclusions for each series and refits the series
 * whose exclusions change. Apply first works out, for each series, which globally included curves
 * to exclude. That number is capped by an allowance derived from the run size. Apply then resets
 * and records each changed series and sends the excluded and not-excluded key lists to the
 * local-exclude and override providers. Only after both providers are updated does it refit the
 * changed series in parallel.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps {
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal sealed class CurveExcludePredictionApplier {
        private readonly ILocalCurveExcludeProvider _localCurveExcludeProvider;
        private readonly IExcludedOverrideProvider _excludedOverrideProvider;

        public CurveExcludePredictionApplier(ILocalCurveExcludeProvider localCurveExcludeProvider, IExcludedOverrideProvider excludedOverrideProvider) {
            _localCurveExcludeProvider = localCurveExcludeProvider;
            _excludedOverrideProvider = excludedOverrideProvider;
        }

        /// <summary>
        /// Returns one change entry for each series whose exclusion set changed. Unchanged series
        /// are neither reset nor refitted, but their curve keys still go to the providers.
        /// </summary>
        public async Task<IMachineLearningChanges> Apply(IEnumerable<IPredictOutput> predictOutputs, IReadOnlyCollection<SeriesModel> seriesModels) {
            (var excludedCurveKeys, var notExcludedCurveKeys, var modifiedSeriesModels) = GetCurveKeys(predictOutputs, seriesModels);

            var machineLearningChanges = new MachineLearningChanges();
            foreach (var seriesModel in modifiedSeriesModels) {
                // A changed series loses its acceptance decision and its existing fits before the
                // new fits are built below.
                seriesModel.AcceptanceState = AcceptanceState.Undecided;
                seriesModel.DiscardCurrentFits();
                machineLearningChanges.AddChange(
                    seriesModel,
                    MachineLearningChangeType.Fit,
                    MachineLearningChangeType.Exclude);
            }

            // Keys of every series are sent, including unchanged ones. Exclusions are added and
            // overrides set to true first, then the not-excluded keys are removed and their
            // overrides set to false.
            _localCurveExcludeProvider.AddExcludeCurveLocal(excludedCurveKeys);
            _excludedOverrideProvider.RefreshOverride(excludedCurveKeys, true);
            _localCurveExcludeProvider.RemoveExcludeCurveLocal(notExcludedCurveKeys);
            _excludedOverrideProvider.RefreshOverride(notExcludedCurveKeys, false);

            // Parallel.ForEach runs inside Task.Run so the calling thread is not blocked. The
            // await resumes once every changed series is refitted, and failures surface as an
            // AggregateException.
            await Task.Run(() => Parallel.ForEach(
                   modifiedSeriesModels,
                   (seriesModel) => {
                       // The steps run in order: the fit is performed on the affinity model that
                       // is current after the assignment, and the Kd/Rmax ratio is updated from
                       // the refitted series.
                       MachineLearningFitHelper.AssignFitModel(null, false, seriesModel);
                       MachineLearningFitHelper.PerformFit(seriesModel.CurrentFitModelAffinity);
                       seriesModel.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(seriesModel);
                   }));

            return machineLearningChanges;
        }

        private static (List<IKey> excludedCurveKeys, List<IKey> notExcludedCurveKeys, List<SeriesModel> modifiedSeriesModels) GetCurveKeys(
            IEnumerable<IPredictOutput> predictOutputs, IEnumerable<SeriesModel> seriesModelList) {
            // The first probability of each output is taken as the exclusion probability.
            // ToDictionary throws if two outputs share a key.
            var predictKeyToProbabilityMap =
                predictOutputs.ToDictionary(p => p.Key, p => p.Probabilities[0]);
            var excludedCurveKeys = new List<IKey>();
            var notExcludedCurveKeys = new List<IKey>();
            var modifiedSeriesModels = new List<SeriesModel>();

            // Keys from all series are merged into the two flat lists, while only series reporting
            // a change are collected for refitting.
            foreach (var seriesModel in seriesModelList) {
                (var excluded, var notExcluded, var anyChanged) = GetSeriesCurveKeys(predictKeyToProbabilityMap, seriesModel);
                excludedCurveKeys.AddRange(excluded);
                notExcludedCurveKeys.AddRange(notExcluded);
                if (anyChanged) {
                    modifiedSeriesModels.Add(seriesModel);
                }
            }

            return (excludedCurveKeys, notExcludedCurveKeys, modifiedSeriesModels);
        }

        private static (List<IKey> excludedCurveKeys, List<IKey> notExcludedCurveKeys, bool modified) GetSeriesCurveKeys(
            IReadOnlyDictionary<IPredictKey, float> predictKeyToProbabilityMap, SeriesModel seriesModel) {
            var curveProbabilityMap = new Dictionary<IKey, float>();

            foreach (var curve in seriesModel.AllGloballyIncludedSampleCurves) {
                var curveKey = curve.CurveKey;
                // The lookup key joins the series group key and the curve key string with '|'. A
                // curve with no matching prediction gets probability 1 and so becomes an exclusion
                // candidate.
                var predictKey =
                    PredictKeyFactory.CreateStringKey($"{seriesModel.GroupKey}|{curveKey.AsString()}");
                if (!predictKeyToProbabilityMap.TryGetValue(predictKey, out var probability)) {
                    probability = 1f;
                }

                // Only probabilities strictly above 0.5 make a candidate, so exactly 0.5 leaves
                // the curve included.
                if (probability > 0.5f) {
                    curveProbabilityMap.Add(curveKey, probability);
                }
            }

            var maximumNumberOfCurvesToLocallyExclude = CalculateMaximumNumberOfCurvesToLocallyExclude(seriesModel);

            // With more candidates than the allowance, only the most probable are kept. For
            // example, an allowance of 2 with candidates at 0.9, 0.7 and 0.6 leaves the 0.6 curve
            // included. An allowance of 0 drops every candidate.
            if (curveProbabilityMap.Count > maximumNumberOfCurvesToLocallyExclude) {
                curveProbabilityMap = curveProbabilityMap.OrderByDescending(p => p.Value)
                    .Take(maximumNumberOfCurvesToLocallyExclude)
                    .ToDictionary(p => p.Key, p => p.Value);
            }

            var excludedCurveKeys = new List<IKey>();
            var notExcludedCurveKeys = new List<IKey>();
            var modified = false;
            // A second pass over the same curves puts each one into exactly one list, so the two
            // lists together cover all globally included curves. The series counts as modified
            // when any curve's current Excluded marker differs from the new decision.
            foreach (var curve in seriesModel.AllGloballyIncludedSampleCurves) {
                var curveKey = curve.CurveKey;
                var mustBeExcluded = curveProbabilityMap.ContainsKey(curveKey);
                if (curve.Markers.Excluded != mustBeExcluded) {
                    modified = true;
                }

                if (mustBeExcluded) {
                    excludedCurveKeys.Add(curveKey);
                }
                else {
                    notExcludedCurveKeys.Add(curveKey);
                }
            }

            return (excludedCurveKeys, notExcludedCurveKeys, modified);
        }

        /// <summary>
        /// The run-level budget is reduced by the curves already outside the global include set.
        /// SampleCurves counts all curves, while AllGloballyIncludedSampleCurves yields only
        /// included ones. For example, 10 curves give a budget of 4; with 8 included, 2 are already
        /// out, leaving 2; with 5 included the result clamps to 0.
        /// </summary>
        private static int CalculateMaximumNumberOfCurvesToLocallyExclude(SeriesModel seriesModel) {
            var numberOfCurvesInRun = seriesModel.SampleCurves.CurvesCount;
            var maximumNumberOfCurvesToExclude = CalculateMaximumNumberOfCurvesToExclude(numberOfCurvesInRun);
            var numberOfExcludedCurvesInRun = seriesModel.AllGloballyIncludedSampleCurves.Count();
            var numberOfExcludedCurves = numberOfCurvesInRun - numberOfExcludedCurvesInRun;
            return Math.Max(0, maximumNumberOfCurvesToExclude - numberOfExcludedCurves);
        }

        /// <summary>
        /// Runs of 4 or fewer curves allow no exclusions and 5 allow one. Larger runs allow 40
        /// percent rounded to the nearest integer: 6 gives 2.4, so 2; 7 gives 2.8, so 3; 10 gives
        /// 4.
        /// </summary>
        private static int CalculateMaximumNumberOfCurvesToExclude(int numberOfCurvesInRun) {
            switch (numberOfCurvesInRun) {
                case <= 4:
                    return 0;
                case 5:
                    return 1;
                default:
                    return (int)Math.Round(0.4 * numberOfCurvesInRun, MidpointRounding.AwayFromZero);
            }
        }
    }
}
