/*
 * Writes accept/reject model outputs back onto series models and records what changed. Each output
 * is matched to its series by group-key row id, and the pairs are processed in parallel. For every
 * pair, the first probability sets the acceptance state through the 0.3 and 0.7 limits and is
 * stored as acceptance certainty. The remaining labels become classification flags in the order of
 * AcceptRejectFeatureProvider.AcceptRejectClassificationTypes. The acceptance state is applied
 * first, so classification sees the updated state.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4
{
    internal static class AcceptRejectPredictionApplier
    {
        internal const float LowerProbabilityLimit = 0.3f;
        internal const float UpperProbabilityLimit = 0.7f;

        public static async Task<IMachineLearningChanges> Apply(IEnumerable<SeriesModel> seriesModels,
            IEnumerable<IPredictOutput> predictOutputs)
        {
            // ToDictionary throws on two series sharing a group key, and map[o.Id] throws
            // KeyNotFoundException for an output whose id matches no series; the lookup is lazy
            // and runs inside the parallel loop.
            var map = seriesModels.ToDictionary(s => RowIdentifierFactory.Create(s.GroupKey), s => s);

            var pairs = predictOutputs.Select(o => new {PredictOutput = o, SeriesModel = map[o.Id]});

            var machineLearningChanges = new MachineLearningChanges();

            // Each iteration touches only its own series model, but every iteration adds to the
            // one shared changes object.
            await Task.Run(() => Parallel.ForEach(pairs, pair =>
            {
                if (ApplyAcceptanceState(pair.PredictOutput, pair.SeriesModel))
                {
                    machineLearningChanges.AddChange(pair.SeriesModel, MachineLearningChangeType.MachineLearning);
                }

                if (ApplyClassification(pair.PredictOutput, pair.SeriesModel))
                {
                    machineLearningChanges.AddChange(pair.SeriesModel,
                        MachineLearningChangeType.Classification);
                }

                // The certainty is written even when neither the acceptance state nor the
                // classifications changed.
                var acceptanceProbability = pair.PredictOutput.Probabilities[0];
                pair.SeriesModel.MachineLearning.AcceptanceCertainty = acceptanceProbability;
            }));

            return machineLearningChanges;
        }

        /// <summary>
        /// Below 0.3 gives Rejected, above 0.7 gives Accepted, and anything from 0.3 to 0.7
        /// inclusive stays Uncertain. For example 0.7 gives Uncertain, while 0.71 gives Accepted.
        /// NaN fails both comparisons and also gives Uncertain. Returns true only when the state is
        /// actually written.
        /// </summary>
        private static bool ApplyAcceptanceState(IPredictOutput predictOutput, SeriesModel seriesModel)
        {
            var acceptanceProbability = predictOutput.Probabilities[0];
            var acceptanceState = AcceptanceState.Uncertain;
            if (acceptanceProbability < LowerProbabilityLimit)
            {
                acceptanceState = AcceptanceState.Rejected;
            }
            else if (acceptanceProbability > UpperProbabilityLimit)
            {
                acceptanceState = AcceptanceState.Accepted;
            }

            if (seriesModel.AcceptanceState == acceptanceState)
            {
                return false;
            }

            // A series without an affinity fit is never moved to Accepted; it keeps its current
            // state and no change is reported.
            if (acceptanceState == AcceptanceState.Accepted && !seriesModel.FitExistsAffinity)
            {
                return false;
            }
            seriesModel.AcceptanceState = acceptanceState;
            return true;
        }

        private static bool ApplyClassification(IPredictOutput predictOutput, IFeatureSeriesModel seriesModel)
        {
            return ApplyClassification(seriesModel.AcceptanceState,
                seriesModel.MachineLearning.Classifications,
                // Skip LabelNames item "Acceptance state: Accepted"
                predictOutput.PredictedLabels.Skip(1), predictOutput.Probabilities.Skip(1));
        }

        /// <summary>
        /// Labels and probabilities must be aligned with the twelve classification types. A
        /// Rejected or Uncertain series with no predicted label gets the single most probable one
        /// forced on. For example, probabilities 0.1, 0.4, 0.2 with all labels false set the second
        /// label. Ties go to the first maximum. An empty probability list makes Max throw. Accepted
        /// series keep the labels exactly as predicted, even if none is set.
        /// </summary>
        public static bool ApplyClassification(AcceptanceState acceptanceState,
            ISeriesClassificationApplier classificationApplier, IEnumerable<bool> predictedLabels,
            IEnumerable<float> probabilities)
        {
            var listPredictedLabels = predictedLabels.ToList();

            if ((acceptanceState == AcceptanceState.Rejected || acceptanceState == AcceptanceState.Uncertain) &&
                !listPredictedLabels.Any(a => a))
            {
                var listProbabilities = probabilities.ToList();
                var index = listProbabilities.IndexOf(listProbabilities.Max());
                listPredictedLabels[index] = true;
            }

            return classificationApplier.SetIsAssigned(AcceptRejectFeatureProvider.AcceptRejectClassificationTypes,
                listPredictedLabels);
        }
    }
}
