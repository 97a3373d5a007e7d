/*
 * Turns feature and label providers into predict or training rows of BlsDataInputModel, takes a
 * labels provider through SetLabelsProvider, and names the features and labels.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    internal interface IBlsClassificationData
    {
        IReadOnlyList<BlsDataInputModel> CalculatePredictData(List<IFeatureAndLabelDataProvider> dataProviders);
        IReadOnlyList<BlsDataInputModel> CalculateTrainingData(List<IFeatureAndLabelDataProvider> dataProviders);
        void SetLabelsProvider(IBlsLabelsProvider provider);
        IReadOnlyList<string> FeatureNames { get; }
        IReadOnlyList<string> LabelNames { get; }
    }
}
