/*
 * Turns curve-exclude series into machine learning input: training rows with ids, with or without
 * features. Prediction input is built in two steps: keyed pre-predict inputs are created first,
 * then passed back with the same series to build the final input. The four name lists describe the
 * id, label and feature columns.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface ICurveExcludeFeatureProvider
    {
        IReadOnlyList<string> TrainIdNames { get; }

        IReadOnlyList<string> PredictIdNames { get; }

        IReadOnlyList<string> LabelNames { get; }

        IReadOnlyList<string> FeatureNames { get; }

        IEnumerable<ITrainInputWithId> CreateTrainInput(ICurveExcludeSeriesModel curveExcludeSeriesModel);

        IEnumerable<ITrainInputWithId> CreateTrainInputWithoutFeatures(IFeatureSeriesModel seriesModel);

        IEnumerable<IPredictInputWithKey> CreatePrePredictInput(ICurveExcludeSeriesModel curveExcludeSeriesModel);

        IEnumerable<IPredictInput> CreatePredictInput(ICurveExcludeSeriesModel curveExcludeSeriesModel, IEnumerable<IPredictInputWithKey> prePredictInputs);
    }
}
