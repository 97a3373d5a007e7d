using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    /// <summary>
    /// Create an instance of a <see cref="SeriesDataModel"/> from
    /// an instance of <see cref="SeriesModel"/>.
    /// </summary>
    internal interface ISeriesDataModelFactory
    {
        /// <summary>
        /// Create an instance of a <see cref="SeriesDataModel"/> from
        /// the <paramref name="seriesModel"/>.
        /// </summary>
        /// <param name="seriesModel">
        /// Evaluation results for a specific series, e.g. evaluation
        /// parameters and model selection (kinetics/affinity).
        /// </param>
        /// <returns>
        /// Trained machine learning parameters for kd, rmax, RI offset, and/or
        /// id associated with their subinjection index
        /// </returns>
        SeriesDataModel Create(SeriesModel seriesModel);
    }
}
