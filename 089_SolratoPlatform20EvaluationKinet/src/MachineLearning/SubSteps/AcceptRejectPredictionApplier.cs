/*
 * Turns classifier outputs into acceptance state, classification flags and acceptance certainty on
 * the matching series, and reports which series changed. Apply pairs each output with its series
 * by group key. For each pair it runs the acceptance step before the classification step, because
 * the classification step reads the state the first step may have just set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal static class AcceptRejectPredictionApplier
    {
        public static async Task<IMachineLearningChanges> Apply(IEnumerable<SeriesModel> seriesModels,
                                                                IEnumerable<IPredictOutput> predictOutputs)
        {
            // Keys compare ordinally. ToDictionary throws if two series share a GroupKey, and the
            // indexer below throws if an output key has no series.
            var map = seriesModels.ToDictionary(s => s.GroupKey,
                                                s => s,
                                                StringComparer.Ordinal);

            var pairs = predictOutputs.Select(o => new { PredictOutput = o, SeriesModel = map[o.Key.ToString()]});
            var changes = new MachineLearningChanges();
            // Each pair touches only its own series, and every detected change goes into the one
            // shared changes object.
            await Task.Run(() => Parallel.ForEach(pairs, pair =>
                {
                    if (ApplyAcceptanceState(pair.PredictOutput, pair.SeriesModel))
                    {
                        changes.AddChange(pair.SeriesModel, MachineLearningChangeType.AcceptanceState);
                    }

                    if (ApplyClassification(pair.PredictOutput, pair.SeriesModel))
                    {
                        changes.AddChange(pair.SeriesModel, MachineLearningChangeType.Classification);
                    }

                    // The certainty is written on every pass, even when nothing else changed, and
                    // is never recorded as a change.
                    var expectedCertainty = pair.PredictOutput.Probabilities[0];
                    pair.SeriesModel.MachineLearning.AcceptanceCertainty = expectedCertainty;
                }));

            return changes;
        }


        private static bool ApplyAcceptanceState(IPredictOutput predictOutput, SeriesModel seriesModel)
        {
            var acceptCertainty = predictOutput.Probabilities[0];
            var state = AcceptanceState.Uncertain;
            // Probability 0 is the accept certainty. Below 0.2 gives Rejected, above 0.8 gives
            // Accepted, and 0.2 to 0.8 inclusive stays Uncertain, so 0.85 gives Accepted.
            if (acceptCertainty < 0.2)
            {
                state = AcceptanceState.Rejected;
            }
            else if (acceptCertainty > 0.8)
            {
                state = AcceptanceState.Accepted;
            }

            // Nothing changes when the state is already set, or when Accepted is predicted for a
            // series without an affinity fit. A certainty of 0.85 on such a series leaves it as it
            // was.
            if (seriesModel.AcceptanceState == state || (state == AcceptanceState.Accepted && !seriesModel.FitExistsAffinity))
            {
                return false;
            }

            seriesModel.AcceptanceState = state;
            return true;
        }

        private static bool ApplyClassification(IPredictOutput predictOutput, SeriesModel seriesModel)
        {
            var assigned = predictOutput.PredictedLabels.Skip(1).ToList();
            if (seriesModel.AcceptanceState == AcceptanceState.Rejected && assigned.Count > 0 && !assigned.Any(a => a))
            {
                // when prediction predicts all classification types to false check if the rejected has some problems and mark the one with the biggest fit as assigned

                var acceptRejectClassificationCertainties = predictOutput.Probabilities.Skip(1).ToList();
                // Probabilities after index 0 line up with labels after index 0. With
                // probabilities [0.1, 0.3, 0.6, 0.2] the tail is [0.3, 0.6, 0.2] and the max 0.6
                // sits at index 1, so assigned[1] becomes true.
                var maxIndex = acceptRejectClassificationCertainties.IndexOf(acceptRejectClassificationCertainties.Max());
                assigned[maxIndex] = true;
            }

            // Apply records a Classification change only when this returns true.
            return seriesModel.MachineLearning.Classifications.SetIsAssigned(AcceptRejectFeatureProvider.AcceptRejectClassificationTypes, assigned);
        }
    }
}
