/*
 * Plain holder for the details of one run as shown in a report: name, path, creator, timing,
 * method and procedure, cycle count, data collection rate, buffer, instrument, chip info with its
 * flow cells, and a run method summary.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportDetailedRunInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }

        public string CreatedBy { get; set; }

        public string CreatedOn { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        public string RunMethod { get; set; }

        public bool IsRunMethodVisible { get; set; }

        public string RunProcedure { get; set; }

        public int CyclesCount { get; set; }

        /// <summary>
        /// Nullable, so a missing rate stays distinct from zero; IsIntegererDataCollectionRate is a
        /// separate flag that callers set.
        /// </summary>
        public float? DataCollectionRate { get; set; }

        public bool IsIntegererDataCollectionRate { get; set; }

        public string RunningBuffer { get; set; }

        public string InstrumentType { get; set; }

        public string InstrumentId { get; set; }

        public ReportChipInfo ChipInfo { get; set; }

        public List<ReportChipFlowCell> ChipFlowCells { get; set; }

        public RunMethodSummary RunMethodSummary { get; set; }
    }
}
