/*
 * What the range factory needs from a series: a flow channel key to group by and the sample cycle
 * numbers to average.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Factories
{
    internal interface IFlowChannelKeyToAllSamplesXRangeMapFactoryAdapter
    {
        FlowChannelKey ToFlowChannelKey();

        IReadOnlyCollection<short> AllIncludedAndExcludedSampleCycleNumbers();
    }
}
