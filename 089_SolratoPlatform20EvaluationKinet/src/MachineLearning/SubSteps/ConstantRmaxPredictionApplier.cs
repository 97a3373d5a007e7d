/*
 * Applies constant-Rmax predictions to series. For each output it sets the ConstantRmax
 * classification, then chooses the affinity fit model and refits it. Outputs are matched to series
 * by group key and processed in parallel, with changes collected in one MachineLearningChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.SubSteps
{
    internal static class ConstantRmaxPredictionApplier
    {
        public static async Task<IMachineLearningChanges> Apply(IEnumerable<SeriesModel> seriesModels,
                                                                IEnumerable<IPredictOutput> predictOutputs)
        {
            // Throws on duplicate GroupKey values, and the indexer below throws when an output key
            // has no series.
            var map = seriesModels.ToDictionary(s => s.GroupKey,
                                                s => s,
                                                StringComparer.Ordinal);

            var pairs = predictOutputs.Select(o => new { PredictOutput = o, SeriesModel = map[o.Key.ToString()] });
            var changes = new MachineLearningChanges();
            await Task.Run(() => Parallel.ForEach(pairs, pair =>
                {
                    // The classification is set before the fit model is chosen, and both steps
                    // read the same single label.
                    if (ApplyClassification(pair.PredictOutput, pair.SeriesModel))
                    {
                        changes.AddChange(pair.SeriesModel, MachineLearningChangeType.Classification);
                    }

                    if (ApplyFitModel(pair.PredictOutput, pair.SeriesModel))
                    {
                        changes.AddChange(pair.SeriesModel, MachineLearningChangeType.Fit);
                    }
                }));

            return changes;
        }


        private static bool ApplyClassification(IPredictOutput predictOutput, SeriesModel seriesModel)
        {
            // Single requires exactly one predicted label per output and throws otherwise.
            var constantRmax = predictOutput.PredictedLabels.Single();
            return seriesModel.MachineLearning.Classifications.SetIsAssigned(ClassificationType.ConstantRmax, constantRmax);
        }

        private static bool ApplyFitModel(IPredictOutput predictOutput, SeriesModel seriesModel)
        {
            var constantRmax = predictOutput.PredictedLabels.Single();
            // The fit is skipped only when AssignFitModel returns false and an affinity fit
            // already exists. A series with no affinity fit is always refitted.
            if (!MachineLearningFitHelper.AssignFitModel(seriesModel.MachineLearning.ExpectedRmax, constantRmax, seriesModel) && seriesModel.FitExistsAffinity)
            {
                return false;
            }

            // Refits whichever model is current after assignment, and Apply then records a Fit
            // change.
            MachineLearningFitHelper.PerformFit(seriesModel.CurrentFitModelAffinity);
            return true;
        }
    }
}
