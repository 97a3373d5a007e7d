/*
 * Groups the channel entries of one chip flow cell under its name and a header text for the
 * channel timestamps.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportChipFlowCell
    {
        public string FlowCellName { get; set; }

        public string FlowCellChannelsTimestampHeaderText { get; set; }

        public List<ReportChipFlowCellChannel> FlowCellChannels { get; set; }
    }
}
