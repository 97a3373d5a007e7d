/*
 * Wraps a DistributionOrder value for display and looks up its label in a fixed table. The static
 * NameFor gives the same label without needing an instance.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class DistributionOrderViewModel : PropertyChangedNotifier
    {
        public string DisplayName => NameFor(Value);

        public DistributionOrder Value { get; }

        public DistributionOrderViewModel(DistributionOrder value)
        {
            Value = value;
        }

        public static string NameFor(DistributionOrder value)
        {
            // This uses the indexer, so a DistributionOrder with no entry in Mapping throws
            // KeyNotFoundException. The same happens when DisplayName is read for such a value.
            return Mapping[value];
        }

        /// <summary>
        /// Each label lists the levels in the order the enum member names them. For example,
        /// RunCycleChannelCurve reads "Run, Cycle, Channel, Curve".
        /// </summary>
        static readonly Dictionary<DistributionOrder, string> Mapping = new Dictionary<DistributionOrder, string>
        {
            {DistributionOrder.RunChannelCycleCurve, "Run, Channel, Cycle, Curve"},
            {DistributionOrder.RunCycleChannelCurve, "Run, Cycle, Channel, Curve"},
            {DistributionOrder.RunFlowcellCycleCurve, "Run, Flow cell, Cycle, Curve"},
            {DistributionOrder.RunCycleFlowcellCurve, "Run, Cycle, Flow cell, Curve"},
        };
    }
}
