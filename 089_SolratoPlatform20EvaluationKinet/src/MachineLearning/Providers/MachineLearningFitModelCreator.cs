/*
 * Builds a steady-state affinity fit model for a series in serial grouping mode. Its KD and offset
 * settings are copied from a base fit settings model, and its Rmax settings come from the expected
 * Rmax and the fix flag.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class MachineLearningFitModelCreator : IMachineLearningFitModelCreator
    {
        private readonly FitModelCreator _fitModelCreator;

        public MachineLearningFitModelCreator(FitModelCreator fitModelCreator)
        {
            _fitModelCreator = fitModelCreator;
        }

        public FitModelAffinity CreateFitModel(SeriesModel seriesModelWithCurves,
            FitSettingsModel baseFitSettings, double? expectedRmax, bool fixRmax)
        {
            var entity = _fitModelCreator.CreateFitSettingsEntity(KineticGroupingMode.Serial,
                MachineLearningFitHelper.SteadyStateIdentifier);
            // The cast throws if the created model isn't an affinity fit model.
            var fitModel = (FitModelAffinity)FitModelCreator.CreateFitModel(seriesModelWithCurves, entity);
            MachineLearningFitHelper.CopyFitSettings(baseFitSettings, fitModel, MachineLearningFitParameter.KD);
            MachineLearningFitHelper.CopyFitSettings(baseFitSettings, fitModel, MachineLearningFitParameter.offset);
            // Alert: This call "overrides" the current setting of fitModel.
            MachineLearningFitHelper.AssignRmaxFitSettings(baseFitSettings, fitModel, expectedRmax, fixRmax);
            return fitModel;
        }

        /// <summary>
        /// Returns the helper's steady-state check for the series without changing it.
        /// </summary>
        public static bool IsBaseFitSettingsChanged(SeriesModel seriesModel)
        {
            return MachineLearningFitHelper.IsCurrentSteadyState(seriesModel);
        }
    }
}
