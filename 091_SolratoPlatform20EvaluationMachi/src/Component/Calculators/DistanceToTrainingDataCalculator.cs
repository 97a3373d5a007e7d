/*
 * Lowers confidence in predictions that sit far from, or disagree with, the training data. All
 * training points are loaded, and each feature column is z-normalized using the training mean and
 * standard deviation. The prediction features are normalized with those same statistics. For each
 * output, the training point with the smallest mean absolute normalized feature difference is
 * taken as its nearest neighbour. For each configured label index, if the predicted label differs
 * from the neighbour's label or the distance exceeds the tolerance, that index's probability is
 * overwritten with a value near 0.5. Outputs that need no change are passed through unchanged.
 * Changed ones become new objects that can also carry a hash of the closest original training
 * input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Helpers;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Calculators
{
    internal sealed class DistanceToTrainingDataCalculator : IDistanceToTrainingDataCalculator
    {
        /// <summary>
        /// Supplies every training data point through ReadAllDataPoints.
        /// </summary>
        private readonly ITrainInputProvider _trainInputProvider;
        /// <summary>
        /// Positions in both the predicted labels and the training labels that are checked for
        /// uncertainty.
        /// </summary>
        private readonly IReadOnlyList<int> _labelIndexes;
        /// <summary>
        /// Upper bound on the mean absolute normalized feature distance; a larger nearest distance
        /// marks a prediction as high-distance.
        /// </summary>
        private readonly double _tolerance;
        private readonly bool _calculateHashCode;
        /// <summary>
        /// When true, the replacement probability encodes why the label was judged uncertain
        /// (0.499, 0.501 or 0.5). When false it is always 0.5.
        /// </summary>
        private readonly bool _distinctProbabilities;

        public DistanceToTrainingDataCalculator(
            ITrainInputProvider trainInputProvider,
            IReadOnlyList<int> labelIndexes,
            double tolerance,
            bool calculateHashCode,
            bool distinctProbabilities)
        {
            _trainInputProvider = trainInputProvider;
            _labelIndexes = labelIndexes;
            _tolerance = tolerance;
            _calculateHashCode = calculateHashCode;
            _distinctProbabilities = distinctProbabilities;
        }

        public async Task<IReadOnlyList<IPredictOutputWithHashCode>> Calculate(
            IReadOnlyList<IPredictInput> predictInputs,
            IReadOnlyList<IPredictOutputWithHashCode> predictOutputs)
        {
            // With no label indexes there is nothing to adjust, so the outputs are returned as
            // given without reading any training data.
            if (_labelIndexes == null || !_labelIndexes.Any())
            {
                return predictOutputs;
            }

            var trainInputs = await _trainInputProvider.ReadAllDataPoints();
            if (!trainInputs.Any())
            {
                return predictOutputs;
            }
            var labelDimension = trainInputs.Unique(p => p.Labels.Count);
            // Each label index must address a label that exists in the training points.
            if (_labelIndexes.Any(i => i < 0 || i >= labelDimension))
            {
                throw new InvalidOperationException("Invalid label indexes.");
            }

            var featureDimension = trainInputs.Unique(p => p.Features.Count);

            // Normalize train features.
            var trainFeatures = Enumerable.Range(0, featureDimension).AsParallel().AsOrdered().Select(
                i => trainInputs.Select(
                    t => t.Features[i]).ToArray()).ToArray();
            // The statistics come only from the training data and are reused for the prediction
            // features below, so both sets are measured on the same scale.
            var averageAndStandardDeviations = Enumerable.Range(0, featureDimension).AsParallel().AsOrdered().Select(
                i => NormalizationCalculator.CalculateAverageAndStandardDeviation(trainFeatures[i])).ToArray();
            var normalizedTrainFeatures = Enumerable.Range(0, featureDimension).AsParallel().AsOrdered().Select(
                i => NormalizationCalculator.Normalize(trainFeatures[i], averageAndStandardDeviations[i])).ToArray();
            // The normalized data is stored column by column and is transposed back to rows here.
            // AsOrdered keeps row i aligned with trainInputs[i], which the nearest-neighbour
            // search relies on. Labels are copied unnormalized.
            var normalizedTrainInputs = Enumerable.Range(0, trainInputs.Count).AsParallel().AsOrdered().Select(
                i => TrainInputFactory.Create(
                    trainInputs[i].Labels,
                    normalizedTrainFeatures.Select(f => f[i]).ToArray())).ToArray();

            // Normalize predict features.
            var normalizedPredictFeatures = Enumerable.Range(0, featureDimension).AsParallel().AsOrdered().Select(
                i => NormalizationCalculator.Normalize(
                    predictInputs.Select(t => t.Features[i]).ToArray(),
                    averageAndStandardDeviations[i])).ToArray();
            var normalizedPredictInputs = Enumerable.Range(0, predictInputs.Count).AsParallel().AsOrdered().Select(
                i => PredictInputFactory.Create(
                    predictInputs[i].Key,
                    normalizedPredictFeatures.Select(f => f[i]).ToArray())).ToArray();

            // ToList runs the lazy iterator right away, so all results are computed before this
            // method returns.
            return Calculate(
                    trainInputs,
                    normalizedTrainInputs,
                    normalizedPredictInputs,
                    predictOutputs,
                    _labelIndexes,
                    featureDimension,
                    _tolerance,
                    _calculateHashCode,
                    _distinctProbabilities)
                .ToList();
        }

        private static IEnumerable<IPredictOutputWithHashCode> Calculate(
            IReadOnlyList<ITrainInput> trainInputs,
            IReadOnlyList<ITrainInput> normalizedTrainInputs,
            IEnumerable<IPredictInput> normalizedPredictInputs,
            IEnumerable<IPredictOutputWithHashCode> predictOutputs,
            IReadOnlyList<int> labelIndexes,
            int featureDimension,
            double tolerance,
            bool calculateHashCode,
            bool distinctProbabilities)
        {
            // ToDictionary throws if two prediction inputs share a key. The indexer below throws
            // KeyNotFoundException for an output whose key has no input.
            var normalizedPredictInputsMap = normalizedPredictInputs.ToDictionary(p => p.Key, p => p);
            foreach (var predictOutput in predictOutputs)
            {
                var normalizedPredictInput = normalizedPredictInputsMap[predictOutput.Key];
                var (minimumAverageDistance, closestNormalizedTrainInput, closestTrainInputHashCode) = FindClosestNormalizedTrainInput(trainInputs, normalizedTrainInputs, normalizedPredictInput, featureDimension, calculateHashCode);
                // When no closest training point is found, the output is skipped and left out of
                // the returned list.
                if (closestNormalizedTrainInput == null)
                {
                    continue;
                }

                var modifiedProbabilities = CalculateModifiedProbabilities(predictOutput, closestNormalizedTrainInput, minimumAverageDistance, labelIndexes, tolerance, distinctProbabilities);
                // A null array means no checked label was uncertain, so the original output object
                // is returned.
                yield return modifiedProbabilities == null ? predictOutput : CreateModifiedPredictOutput(predictOutput, modifiedProbabilities, closestTrainInputHashCode);
            }
        }

        /// <summary>
        /// Linear scan over all training points. Distance is the mean over features of |predict -
        /// train| in normalized units; for example, (0.5, -1) against (1.5, 0) gives (1 + 1) / 2 =
        /// 1. Because the comparison is strictly less-than, the first point wins a tie.
        /// </summary>
        private static (double minimumAverageDistance, ITrainInput closestNormalizedTrainInput, string closestTrainInputHashCode) FindClosestNormalizedTrainInput(
            IReadOnlyList<ITrainInput> trainInputs,
            IReadOnlyList<ITrainInput> normalizedTrainInputs,
            IFeaturesAsProperty normalizedPredictInput,
            int featureDimension,
            bool calculateHashCode)
        {
            var minimumAverageDistance = 0d;
            ITrainInput closestNormalizedTrainInput = null;
            ITrainInput closestTrainInput = null;
            for (var trainIndex = 0; trainIndex < normalizedTrainInputs.Count; trainIndex++)
            {
                var normalizedTrainInput = normalizedTrainInputs[trainIndex];
                var trainInput = trainInputs[trainIndex];
                var averageDistance = Enumerable.Range(0, featureDimension).Select(i => Math.Abs(normalizedPredictInput.Features[i] - normalizedTrainInput.Features[i])).Average();
                if (closestNormalizedTrainInput == null || averageDistance < minimumAverageDistance)
                {
                    minimumAverageDistance = averageDistance;
                    closestNormalizedTrainInput = normalizedTrainInput;
                    closestTrainInput = trainInput;
                }
            }
            // The hash is taken from the original, unnormalized training input at the winning
            // index, not from its normalized copy.
            return (
                minimumAverageDistance,
                closestNormalizedTrainInput,
                calculateHashCode
                    ? HashHelper.Calculate(closestTrainInput)
                    : null);
        }

        /// <summary>
        /// The probabilities are copied only when the first uncertain index is found, and that one
        /// copy is then updated for every later uncertain index. The method returns null when no
        /// index was uncertain.
        /// </summary>
        private static float[] CalculateModifiedProbabilities(
            IPredictOutput predictOutput,
            ITrainInput closestNormalizedTrainInput,
            double minimumAverageDistance,
            IEnumerable<int> labelIndexes,
            double tolerance,
            bool distinctProbabilities)
        {
            float[] modifiedProbabilities = null;
            foreach (var i in labelIndexes)
            {
                var isDifferentLabel = predictOutput.PredictedLabels[i] != closestNormalizedTrainInput.Labels[i];
                // The distance test does not depend on i, so when the distance exceeds the
                // tolerance every listed index is overwritten.
                var isHighDistance = minimumAverageDistance > tolerance;
                if (!isDifferentLabel && !isHighDistance)
                {
                    continue;
                }

                modifiedProbabilities = modifiedProbabilities ?? predictOutput.Probabilities.ToArray();
                modifiedProbabilities[i] = CalculateProbability(isDifferentLabel, isHighDistance, distinctProbabilities);
            }
            return modifiedProbabilities;
        }

        /// <summary>
        /// Different label and high distance gives 0.5. Different label only gives 0.499, or 0.5
        /// when distinct probabilities are off. High distance only gives 0.501, or 0.5 when
        /// distinct probabilities are off.
        /// </summary>
        private static float CalculateProbability(bool isDifferentLabel, bool isHighDistance, bool distinctProbabilities)
        {
            if (isDifferentLabel && isHighDistance)
            {
                return 0.5f;
            }

            if (isDifferentLabel)
            {
                return distinctProbabilities ? 0.499f : 0.5f;
            }

            if (isHighDistance)
            {
                return distinctProbabilities ? 0.501f : 0.5f;
            }

            // CalculateModifiedProbabilities skips indexes where both flags are false, so this
            // line is only reached if the method is called another way.
            throw new InvalidOperationException("Label is not uncertain.");
        }

        /// <summary>
        /// Keeps the key and predicted labels, and replaces only the probabilities and the
        /// closest-input hash.
        /// </summary>
        private static IPredictOutputWithHashCode CreateModifiedPredictOutput(
            IPredictOutput predictOutput,
            IReadOnlyList<float> modifiedProbabilities,
            string closestTrainInputHashCode)
        {
            return new PredictOutputWithHashCode
            {
                Key = predictOutput.Key,
                PredictedLabels = predictOutput.PredictedLabels,
                Probabilities = modifiedProbabilities,
                ClosestTrainInputHashCode = closestTrainInputHashCode
            };
        }
    }
}
