/*
 * Declares a provider that names the label and feature columns and turns a series into
 * machine-learning training inputs with ids, or into prediction inputs.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface ICurveFeatureProvider
    {
        IReadOnlyList<string> LabelNames { get; }
        IReadOnlyList<string> FeatureNames { get; }

        IEnumerable<ITrainInputWithId> CreateTrainInput(SeriesModel seriesModel);

        IEnumerable<IPredictInput> CreatePredictInput(SeriesModel seriesModel);
    }
}
