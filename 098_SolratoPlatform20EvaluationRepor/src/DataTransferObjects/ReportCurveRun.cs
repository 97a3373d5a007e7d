/*
 * Extends the base curve with the serialized context of one run curve: run, cycle and flow channel
 * numbers, flow cell, sensorgram, control and analysis step descriptions as strings, temperature,
 * exclusion flag, and report points with their visibility switches.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportCurveRun : ReportCurve
    {
        [DataMember]
        public int RunNumber { get; set; }

        [DataMember]
        public bool IsSingleRun { get; set; }

        /// <summary>
        /// CycleNumber and FlowChannel are short, unlike the int RunNumber, so they hold only
        /// values from -32768 to 32767.
        /// </summary>
        [DataMember]
        public short CycleNumber { get; set; }

        [DataMember]
        public short FlowChannel { get; set; }

        [DataMember]
        public string FlowCellTypeAsString { get; set; }

        [DataMember]
        public string SensorgramTypeAsString { get; set; }

        [DataMember]
        public string ControlTypeAsString { get; set; }

        [DataMember]
        public bool IsPositiveOrNegativeControl { get; set; }

        [DataMember]
        public string AnalysisStepPurposeAsString { get; set; }

        [DataMember]
        public string AnalysisStepName { get; set; }

        [DataMember]
        public float? Temperature { get; set; }

        [DataMember]
        public bool IsExcluded { get; set; }

        /// <summary>
        /// Not initialized here, so it is null until a caller assigns a list.
        /// </summary>
        [DataMember]
        public List<ReportReportPoint> ReportPoints { get; set; }

        [DataMember]
        public bool IsReportPointsVisible { get; set; }

        [DataMember]
        public bool IsReportPointLabelsVisible { get; set; }
    }
}
