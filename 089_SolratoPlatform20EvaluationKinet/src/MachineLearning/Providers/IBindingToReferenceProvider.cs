/*
 * Computes an average binding to reference from feature series, keyed by string; any value may be
 * null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public interface IBindingToReferenceProvider
    {
        Dictionary<string, double?> CalculateBindingToReferenceAverage(IEnumerable<Interfaces.IFeatureSeriesModel> seriesModels);
    }
}
