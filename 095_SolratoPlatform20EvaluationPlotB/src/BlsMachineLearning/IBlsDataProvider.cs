/*
 * Builds machine learning API inputs from feature and label providers: predict inputs, and
 * training inputs with ids, plus label and feature names.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IBlsDataProvider
    {
        IReadOnlyList<IPredictInput> CalculatePredictData(List<IFeatureAndLabelDataProvider> dataProviders);
        IReadOnlyList<ITrainInputWithId> CalculateTrainingData(List<IFeatureAndLabelDataProvider> dataProviders);
        IReadOnlyList<string> LabelNames { get; }
        IReadOnlyList<string> FeatureNames { get; }
    }
}
