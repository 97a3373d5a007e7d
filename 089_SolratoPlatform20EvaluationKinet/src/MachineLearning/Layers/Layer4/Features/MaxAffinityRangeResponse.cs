/*
 * Returns the largest response among all non-null affinity points of the included sample curves.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

    internal sealed class MaxAffinityRangeResponse : IFeature
    {
        public const string NameConst = "Max affinity range";

        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel)
        {
            // Despite its name, this list holds affinity points, not curves. Null points are
            // dropped before Max is taken.
            var curvesWithAffinityPoints = seriesModel.AllIncludedSampleCurves.SelectMany(c => c.AffinityPoints).Where(p => p != null).ToList();

            // Without any points, the feature is null instead of calling Max on an empty list.
            if (!curvesWithAffinityPoints.Any())
            {
                return null;
            }

            return curvesWithAffinityPoints.Max(p => p.Response);
        }
    }
}
