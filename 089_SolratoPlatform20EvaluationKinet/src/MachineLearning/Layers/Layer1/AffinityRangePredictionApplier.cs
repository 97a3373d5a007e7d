/*
 * Writes model predictions back onto series and collects what changed. Apply pairs each prediction
 * with its series by a GroupKey row identifier, then runs ApplySingle for every pair in parallel
 * on a background task, sharing one MachineLearningChanges instance. ApplySingle leaves a series
 * untouched when the predicted position already matches. Otherwise it resets dependent state
 * before storing the new position and recording each change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Factories;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer1
{
    internal static class AffinityRangePredictionApplier
    {
        public static async Task<IMachineLearningChanges> Apply(IEnumerable<IPredictOutput> predictOutputs,
            IReadOnlyCollection<IFeatureSeriesModel> seriesModels)
        {
            // The key is built the same way as prediction identifiers, so lookup relies on
            // IRowIdentifier equality; two series with the same GroupKey make ToDictionary throw
            // ArgumentException.
            var idToSeriesMap = seriesModels.ToDictionary(
                s => RowIdentifierFactory.Create(s.GroupKey) as IRowIdentifier, s => s);
            // This projection is lazy and is evaluated inside Parallel.ForEach; an output whose Id
            // matches no series throws KeyNotFoundException there. Only the first predicted label
            // is read.
            var resultPairs = predictOutputs.Select(o => new
                {
                    IsEarly = o.PredictedLabels[0],
                    SeriesModel = idToSeriesMap[o.Id]
                });
            var machineLearningChanges = new MachineLearningChanges();
            // Every parallel ApplySingle call adds to this same changes object.
            await Task.Run(() => Parallel.ForEach(resultPairs, r =>
            {
                ApplySingle(r.IsEarly, r.SeriesModel, machineLearningChanges);
            }));
            return machineLearningChanges;
        }

        private static void ApplySingle(bool isEarly, IFeatureSeriesModel seriesModel,
            IMachineLearningChanges machineLearningChanges)
        {
            var learnedRelativePosition = AffinityRangePositionConverter.ConvertToRelativePosition(isEarly);
            if (seriesModel.SelectedAffinityRange.RelativePosition == learnedRelativePosition)
            {
                return;
            }

            // Any decided acceptance state is dropped back to Undecided because the range it was
            // based on is about to change.
            if (seriesModel.AcceptanceState != AcceptanceState.Undecided)
            {
                seriesModel.AcceptanceState = AcceptanceState.Undecided;
                machineLearningChanges.AddChange(seriesModel, MachineLearningChangeType.AcceptanceState);
            }

            if (seriesModel.MachineLearning.Classifications.GetAnyAssigned(ApplicationVersionFilter.Selected))
            {
                // Classifications are cleared before the new affinity-range classification is set
                // below; in the reverse order Clear would erase the value just assigned.
                seriesModel.MachineLearning.Classifications.Clear();
                machineLearningChanges.AddChange(seriesModel, MachineLearningChangeType.Classifications);
            }

            if (seriesModel.FitExistsAffinity)
            {
                // Existing affinity fits were made on the old range, so they are discarded and
                // recorded as a separate change.
                seriesModel.DiscardAffinityFits();
                machineLearningChanges.AddChange(seriesModel, MachineLearningChangeType.AffinityFits);
            }

            seriesModel.AffinityRangeSeriesSettings.SelectedRelativePosition = learnedRelativePosition;
            seriesModel.MachineLearning.Classifications.SetIsAssigned(ClassificationType.AffinityRangePosition,
                isEarly);
            machineLearningChanges.AddChange(seriesModel, MachineLearningChangeType.AffinityRange);
        }
    }
}
