using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    /// <summary>
    /// Creates a <see cref="FitModelAffinity"/> with machine learning parameters assigned to it.
    /// </summary>
    public interface IMachineLearningFitModelCreator
    {
        /// <summary>
        /// Creates the fit model with machine learning parameters from the <paramref name="seriesModelWithCurves"/>.
        /// Normally <see cref="SeriesModel"/> contains only one technology model.
        /// </summary>
        FitModelAffinity CreateFitModel(SeriesModel seriesModelWithCurves, FitSettingsModel baseFitSettings, double? expectedRmax, bool fixRmax);
    }
}
