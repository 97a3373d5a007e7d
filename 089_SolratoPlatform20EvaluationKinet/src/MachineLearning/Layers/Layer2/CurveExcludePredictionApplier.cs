/*
 * Turns machine-learning exclude predictions into curve exclusion decisions for each series and
 * into a set of refit changes. Apply sends the predictions and series models through GetCurveKeys,
 * which calls GetSeriesCurveKeys once per series to split every globally included sample curve
 * into an exclude list or an include list. A series keeps at least three distinct concentrations
 * among its included curves where possible, by re-including the excluded curves with the lowest
 * probability. Series whose split differs from the marker provider's current excluded state have
 * their fits reset. Finally, both key lists are pushed to the local exclude provider and the
 * override provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2
{
    internal sealed class CurveExcludePredictionApplier
    {
        private readonly ILocalCurveExcludeProvider _localCurveExcludeProvider;
        private readonly IExcludedOverrideProvider _excludedOverrideProvider;
        private readonly IMarkerProvider _markerProvider;

        public CurveExcludePredictionApplier(ILocalCurveExcludeProvider localCurveExcludeProvider, IExcludedOverrideProvider excludedOverrideProvider, IMarkerProvider markerProvider)
        {
            _localCurveExcludeProvider = localCurveExcludeProvider;
            _excludedOverrideProvider = excludedOverrideProvider;
            _markerProvider = markerProvider;
        }

        /// <summary>
        /// Refit resets happen first, and only for series whose exclusion pattern changed. The key
        /// lists, though, cover every globally included curve of every series, so unchanged curves
        /// are also written to the providers.
        /// </summary>
        public IMachineLearningChanges Apply(IEnumerable<IPredictOutput> predictOutputs, IReadOnlyCollection<IFeatureSeriesModel> seriesModels)
        {
            var (excludeLabelledCurveKeys, includeLabelledCurveKeys, modelsToRefit) = GetCurveKeys(predictOutputs, seriesModels);

            var changes = new MachineLearningChanges();
            foreach (var seriesModel in modelsToRefit)
            {
                // Each changed series goes back to undecided and loses its current fits and the
                // fitted/constant Rmax ratio. The returned changes flag it for Fit, Layer2Curation
                // and that ratio.
                seriesModel.AcceptanceState = AcceptanceState.Undecided;
                seriesModel.DiscardCurrentFits();
                seriesModel.MachineLearning?.ClearKdFittedRmaxDividedByKdConstantRmax();
                changes.AddChange(seriesModel, MachineLearningChangeType.Fit, MachineLearningChangeType.Layer2Curation, MachineLearningChangeType.KdFittedRmaxDividedByKdConstantRmax);
            }

            // Excluded keys are added locally and their override is refreshed with true. Included
            // keys are then removed locally and refreshed with false; no key appears in both
            // lists.
            _localCurveExcludeProvider.AddExcludeCurveLocal(excludeLabelledCurveKeys);
            _excludedOverrideProvider.RefreshOverride(excludeLabelledCurveKeys, true);

            _localCurveExcludeProvider.RemoveExcludeCurveLocal(includeLabelledCurveKeys);
            _excludedOverrideProvider.RefreshOverride(includeLabelledCurveKeys, false);

            return changes;
        }

        private (List<IKey>, List<IKey>, List<IFeatureSeriesModel>) GetCurveKeys(IEnumerable<IPredictOutput> predictOutputs, IEnumerable<IFeatureSeriesModel> seriesModelList)
        {
            // ToDictionary throws if two outputs share an Id. Only the first predicted label and
            // the first probability of each output are kept.
            var predictIdToResultsMap = predictOutputs.ToDictionary(p => p.Id,
                p => new PredictResults(
                    label: p.PredictedLabels[0],
                    probability: p.Probabilities[0]));

            var excludeLabelledCurveKeys = new List<IKey>();
            var includeLabelledCurveKeys = new List<IKey>();
            var modelsToRefit = new List<IFeatureSeriesModel>();

            foreach (var seriesModel in seriesModelList)
            {
                var (exludeCurves, includeCurves, anyLabelsChanged) = GetSeriesCurveKeys(predictIdToResultsMap, seriesModel);
                excludeLabelledCurveKeys.AddRange(exludeCurves);
                includeLabelledCurveKeys.AddRange(includeCurves);

                if (anyLabelsChanged)
                {
                    modelsToRefit.Add(seriesModel);
                }
            }

            return (excludeLabelledCurveKeys, includeLabelledCurveKeys, modelsToRefit);
        }

        private (List<IKey> exludeCurves, List<IKey> includeCurves, bool anyLabelsChanged) GetSeriesCurveKeys(
            IReadOnlyDictionary<IRowIdentifier, PredictResults> predictIdToResultsMap, IFeatureSeriesModel seriesModel)
        {
            // True when none of the series' curves has a prediction, including when the series has
            // no globally included curves at all.
            var missingPrediction = seriesModel.AllGloballyIncludedSampleCurves.All(c => !predictIdToResultsMap.ContainsKey(RowIdentifierFactory.Create(seriesModel.GroupKey, c.CurveKey.AsString())));

            var curvesWithExcludedLabel = new Dictionary<IKey, float>();
            var includedConcentrations = new List<double>();
            foreach (var swatCurve in seriesModel.AllGloballyIncludedSampleCurves)
            {
                var curveKey = swatCurve.CurveKey;
                var predictId = RowIdentifierFactory.Create(seriesModel.GroupKey, curveKey.AsString());

                if (!predictIdToResultsMap.TryGetValue(predictId, out var predictResult))
                {
                    // A curve without a prediction gets probability 0 (kept) when the whole series
                    // lacks predictions, and probability 1 (excluded) when only some curves lack
                    // them.
                    predictResult = missingPrediction ? new PredictResults(false, 0f) : new PredictResults(true, 1f);
                }

                // The comparison is strict, so a probability of exactly 0.5 keeps the curve
                // included and its concentrations counted.
                if (predictResult.Probability > 0.5)
                {
                    curvesWithExcludedLabel.Add(curveKey, predictResult.Probability);
                    continue;
                }

                includedConcentrations.AddRange(swatCurve.ConcentrationsInMolar);
            }

            // The rescue step runs only when the kept curves give fewer than three distinct
            // concentrations and there is something excluded that could be brought back.
            if (includedConcentrations.Distinct().Count() < 3 && curvesWithExcludedLabel.Any())
            {
                curvesWithExcludedLabel = IncludeToGetEnoughUniqueConcentrations(seriesModel, curvesWithExcludedLabel, includedConcentrations);
            }

            var excludeCurves = new List<IKey>();
            var includeCurves = new List<IKey>();

            var anyLabelsChanged = false;
            foreach (var swatCurve in seriesModel.AllGloballyIncludedSampleCurves)
            {
                var curveKey = swatCurve.CurveKey;
                var exclude = curvesWithExcludedLabel.ContainsKey(curveKey);
                // A mismatch between the predicted state and the marker provider's current
                // excluded flag on any single curve marks the whole series for refit.
                if (_markerProvider.Excluded(swatCurve.CurveKey) != exclude)
                {
                    anyLabelsChanged = true;
                }

                if (exclude)
                {
                    excludeCurves.Add(curveKey);
                }
                else
                {
                    includeCurves.Add(curveKey);
                }
            }

            return (excludeCurves, includeCurves, anyLabelsChanged);
        }

        private static Dictionary<IKey, float> IncludeToGetEnoughUniqueConcentrations(IFeatureSeriesModel seriesModel, Dictionary<IKey, float> curvesWithExcludedLabel, List<double> includedConcentrations)
        {
            // Ascending probability puts the curves the model was least sure about first in line
            // to be re-included.
            var orderedCurves = curvesWithExcludedLabel.OrderBy(p => p.Value).Select(v => v.Key).ToList();

            var curIndToInclude = 0;
            var curveIdToKeep = new List<IKey>();
            // Example: kept concentrations {1e-9, 1e-9} give 1 distinct value, with A (0.6, 1e-8)
            // and B (0.9, 1e-7) excluded. Re-including A gives 2 distinct values and B gives 3, so
            // both return. The loop stops early once three distinct values are reached and appends
            // to the caller's list.
            while (includedConcentrations.Distinct().Count() < 3 && curIndToInclude < orderedCurves.Count)
            {
                // The key always comes from this series' own curves, so First finds a match.
                var curveToKeep = seriesModel.AllGloballyIncludedSampleCurves.First(c => c.CurveKey.Equals(orderedCurves.ElementAt(curIndToInclude)));

                includedConcentrations.AddRange(curveToKeep.ConcentrationsInMolar);
                curveIdToKeep.Add(curveToKeep.CurveKey);
                curIndToInclude++;
            }

            // A new dictionary is built without the re-included keys, and the caller's dictionary
            // is left unchanged.
            curvesWithExcludedLabel = curvesWithExcludedLabel.Where(x => !curveIdToKeep.Contains(x.Key)).ToDictionary(x => x.Key, x => x.Value);
            return curvesWithExcludedLabel;
        }

        /// <summary>
        /// Holds the first predicted label and probability for one row. Only Probability decides
        /// exclusion.
        /// </summary>
        private readonly struct PredictResults
        {
            public bool Label { get; }
            public float Probability { get; }

            public PredictResults(bool label, float probability)
            {
                Label = label;
                Probability = probability;
            }
        }
    }
}
