/*
 * Presents a SeriesModel through the adapter interface. Its run, channel, cell and sensorgram type
 * form the grouping key, and the cycle number of each sample curve's origin is what the factory
 * averages.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Extensions;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories
{
    internal sealed class FlowChannelKeyToAllSamplesXRangeMapFactoryAdapter : IFlowChannelKeyToAllSamplesXRangeMapFactoryAdapter
    {
        private readonly SeriesModel _seriesModel;

        public FlowChannelKeyToAllSamplesXRangeMapFactoryAdapter(SeriesModel seriesModel)
        {
            _seriesModel = seriesModel;
        }

        public FlowChannelKey ToFlowChannelKey()
        {
            return new FlowChannelKey(_seriesModel.RunId(), _seriesModel.FlowChannel(), _seriesModel.FlowCell(), _seriesModel.SensorgramType());
        }

        public IReadOnlyCollection<short> AllIncludedAndExcludedSampleCycleNumbers()
        {
            // The list keeps duplicates, so a cycle shared by several sample curves weighs more in
            // the factory's mean. Materialising it means Average enumerates a fixed snapshot.
            return _seriesModel.SampleCurves.Select(c => c.CurveOrigin.CycleNumber).ToList();
        }
    }
}
