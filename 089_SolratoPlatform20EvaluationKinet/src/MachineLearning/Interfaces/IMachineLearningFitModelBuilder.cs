/*
 * Fluent builder for affinity fit models. Each With method picks default, copied, robust or
 * constant settings for one machine learning fit parameter and returns a builder for chaining; the
 * constant form also takes its value. BuildForSeries then produces the FitModelAffinity for a
 * given feature series.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    public interface IMachineLearningFitModelBuilder
    {
        IMachineLearningFitModelBuilder WithDefaultSettingsFor(MachineLearningFitParameter parameter);

        IMachineLearningFitModelBuilder WithCopiedSettingsFor(MachineLearningFitParameter parameter);

        IMachineLearningFitModelBuilder WithRobustSettingsFor(MachineLearningFitParameter parameter);

        IMachineLearningFitModelBuilder WithConstantSettingsFor(MachineLearningFitParameter parameter, double value);

        FitModelAffinity BuildForSeries(IFeatureSeriesModel seriesModel);
    }
}
