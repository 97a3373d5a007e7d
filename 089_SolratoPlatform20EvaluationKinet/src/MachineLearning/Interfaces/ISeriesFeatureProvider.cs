using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    /// <summary>
    /// Provides the names of the labels and features used for training/prediction. In addition,
    /// parameter values of these features extracted form a <see cref="SeriesModel"/> are available.
    /// </summary>
    internal interface ISeriesFeatureProvider
    {
        /// <summary>
        /// Provides a list of label names to forward to the DLL.
        /// </summary>
        IReadOnlyList<string> LabelNames { get; }

        /// <summary>
        /// Provides a list of feature names to forward to the DLL.
        /// </summary>
        IReadOnlyList<string> FeatureNames { get; }

        /// <summary>
        /// Get input parameters for training for a specific <see cref="SeriesModel"/>.
        /// </summary>
        ITrainInputWithId CreateTrainInput(SeriesModel seriesModel);

        /// <summary>
        /// Get input parameters needed for predicting values for the specific <see cref="SeriesModel"/>.
        /// </summary>
        IPredictInput CreatePredictInput(SeriesModel seriesModel);
    }
}
