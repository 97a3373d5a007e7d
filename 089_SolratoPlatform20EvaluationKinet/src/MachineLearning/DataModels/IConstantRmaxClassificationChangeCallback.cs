/*
 * Declares a callback that receives the read-only list of series whose constant Rmax
 * classification changed.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public interface IConstantRmaxClassificationChangeCallback
    {
        void ConstantRmaxClassificationChanged(IReadOnlyList<SeriesModel> seriesModels);
    }
}
