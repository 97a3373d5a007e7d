/*
 * Writes predictions of the constant Rmax model back onto the series they came from. Each output
 * is matched to its series by a group key row id. For every pair, the classification is set from
 * the single predicted label, and a fit model is assigned and refitted from it. Each step that
 * changes a series is recorded in one shared change set, which is returned.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
    using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal static class RmaxTypePredictionApplier
    {
        public static async Task<IMachineLearningChanges> Apply(IEnumerable<SeriesModel> seriesModels, IEnumerable<IPredictOutput> predictOutputs)
        {
            // Keyed the same way as prediction rows; ToDictionary throws if two series share a
            // group key.
            var map = seriesModels.ToDictionary(
                s => RowIdentifierFactory.Create(s.GroupKey),
                s => s);

            // This is lazy, so the lookup runs inside the parallel loop, and an output whose id
            // has no series throws KeyNotFoundException there.
            var pairs = predictOutputs.Select(o =>
            {
                var seriesModel = map[o.Id];

                return new { PredictOutput = o, SeriesModel = seriesModel };
            });

            var machineLearningChanges = new MachineLearningChanges();

            // Series are processed concurrently on the thread pool, and AddChange is called from
            // several threads on the same instance.
            await Task.Run(() => Parallel.ForEach(pairs, pair =>
            {
                var classificationChanged = ApplyClassification(pair.PredictOutput, pair.SeriesModel);

                if (classificationChanged)
                {
                    machineLearningChanges.AddChange(pair.SeriesModel, MachineLearningChangeType.ClassificationChanged);
                }

                var fitModelChanged = ApplyFitModel(pair.PredictOutput, pair.SeriesModel);

                if (fitModelChanged)
                {
                    machineLearningChanges.AddChange(pair.SeriesModel, MachineLearningChangeType.FitModelChanged);
                }
            }));

            return machineLearningChanges;
        }

        private static bool ApplyClassification(IPredictOutput predictOutput, IFeatureSeriesModel seriesModel)
        {
            // Single throws unless the output has exactly one label, which matches the one entry
            // in the provider's LabelNames.
            var containsRmaxType = predictOutput.PredictedLabels.Single();

            var classificationChanged =
                seriesModel.MachineLearning.Classifications.SetIsAssigned(ClassificationType.ConstantRmax,
                    containsRmaxType);

            return classificationChanged;
        }

        private static bool ApplyFitModel(IPredictOutput predictOutput, IFeatureSeriesModel seriesModel)
        {
            var containsRmaxType = predictOutput.PredictedLabels.Single();

            var assigned = MachineLearningFitHelper.AssignFitModel(
                seriesModel.MachineLearning.ExpectedRmax,
                containsRmaxType,
                seriesModel);

            var fitNotPossible = !assigned;

            // Leave fit results as is (if fit exists)
            if (fitNotPossible && seriesModel.FitExistsAffinity)
            {
                return false;
            }

            // Reached when a fit model was assigned, or when none could be assigned and no
            // affinity fit exists yet. Both cases refit the current affinity model, refresh the KD
            // ratio and report a change.
            MachineLearningFitProvider
                .Instance
                .PerformFit(seriesModel.CurrentFitModelAffinity);

            seriesModel.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(seriesModel);

            return true;
        }
    }
}
