/*
 * Refits series whose constant-Rmax classification changed and reports which ones were handled.
 * The public method runs the private per-series step for each model and collects those that return
 * true. It then passes that list to the callback, which is called even when the list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public sealed class ConstantRmaxClassificationModel
    {
        private readonly IConstantRmaxClassificationChangeCallback _callback;

        public ConstantRmaxClassificationModel(IConstantRmaxClassificationChangeCallback callback)
        {
            _callback = callback;
        }

        public void UpdateConstantRmax(IReadOnlyList<SeriesModel> seriesModels, bool fixRmax)
        {
            var changedModelIds = seriesModels.Where(seriesModel => UpdateConstantRmax(seriesModel, fixRmax)).ToList();

            _callback.ConstantRmaxClassificationChanged(changedModelIds);
        }

        private static bool UpdateConstantRmax(SeriesModel seriesModel, bool fixRmax)
        {
            // A series is skipped only when AssignFitModel returns false and an affinity fit
            // already exists. Otherwise its current affinity fit model is fitted.
            if (!MachineLearningFitHelper.AssignFitModel(seriesModel.MachineLearning.ExpectedRmax, fixRmax, seriesModel) && seriesModel.FitExistsAffinity)
            {
                return false;
            }

            MachineLearningFitHelper.PerformFit(seriesModel.CurrentFitModelAffinity);

            return true;
        }
    }
}
