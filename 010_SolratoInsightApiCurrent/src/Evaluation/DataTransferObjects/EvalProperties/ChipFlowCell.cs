/*
 * Pairs a named flow cell with its list of ChipFlowCellChannel entries. The list stays null until
 * a caller assigns it.
 */
using System.Collections.Generic;
 // ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    public class ChipFlowCell
    {
        public string FlowCellName { get; set; }
        public List<ChipFlowCellChannel> FlowCellChannels { get; set; }
    }
}
