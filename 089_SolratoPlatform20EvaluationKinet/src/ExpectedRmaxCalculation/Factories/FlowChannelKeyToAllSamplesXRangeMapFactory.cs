/*
 * Builds a map from each flow channel key to the range spanned by the mean cycle numbers of the
 * series sharing that key. Series models are wrapped in adapters, so the grouping works on the
 * adapter interface and can take other implementations. Each series gives one mean over all its
 * sample cycle numbers, and the lowest and highest means become the XRange.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories
{
    internal static class FlowChannelKeyToAllSamplesXRangeMapFactory
    {
        public static Dictionary<FlowChannelKey, XRange> CreateFlowChannelKeyToAllSamplesXRangeMap(IEnumerable<SeriesModel> visibleAndHiddenSeriesModels)
        {
            return CreateFlowChannelKeyToAllSamplesXRangeMap(
                visibleAndHiddenSeriesModels.Select(s => new FlowChannelKeyToAllSamplesXRangeMapFactoryAdapter(s)));
        }

        public static Dictionary<FlowChannelKey, XRange> CreateFlowChannelKeyToAllSamplesXRangeMap(IEnumerable<IFlowChannelKeyToAllSamplesXRangeMapFactoryAdapter> visibleAndHiddenSeriesModels)
        {
            return visibleAndHiddenSeriesModels
                .GroupBy(seriesModel => seriesModel.ToFlowChannelKey())
                .ToDictionary(group => group.Key,
                    group =>
                    {
                        // Series with cycles 2,4 and 6,8,10 on one key give means 3 and 8, so the
                        // range is 3 to 8. A lone series gives a zero-width range. A series with
                        // no cycle numbers makes Average throw InvalidOperationException.
                        var cycleMeans = group.Select(s => s.AllIncludedAndExcludedSampleCycleNumbers().Average(cy => cy)).ToArray();

                        return new XRange(cycleMeans.Min(), cycleMeans.Max());
                    });
        }
    }
}
