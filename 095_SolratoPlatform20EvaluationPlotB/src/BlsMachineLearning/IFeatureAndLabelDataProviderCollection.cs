/*
 * Exposes a mutable list of feature and label data providers.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public interface IFeatureAndLabelDataProviderCollection
    {
        List<IFeatureAndLabelDataProvider> Data { get; }
    }
}
