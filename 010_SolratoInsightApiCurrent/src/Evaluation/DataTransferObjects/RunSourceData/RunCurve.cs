/*
 * One curve of run source data: its key, X and Y arrays, run, cycle, flow channel, step details,
 * temperature, report points and injections. X and Y are separate DoubleArrayBase64 values, and
 * nothing here checks that their lengths match.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurve
    {
        public string CurveKey { get; set; } 
        public DoubleArrayBase64 XValues { get; set; }
        public DoubleArrayBase64 YValues { get; set; }
        public Guid RunId { get; set; }
        public int RunNumber { get; set; } 
        public short CycleNumber { get; set; } 
        public short FlowChannel { get; set; } 
        /// <summary>
        /// This property is typed with the Curves SensorgramType, not with the EnumData that
        /// ChipFlowCellChannel uses for its property of the same name.
        /// </summary>
        public SensorgramType SensorgramType { get; set; } 
        public EnumData AnalysisStepPurpose { get; set; }
        public string AnalysisStepName { get; set; } 
        public NullableDoubleBase64 Temperature { get; set; }
        public List<RunCurveReportPoint> ReportPoints { get; set; } 
        public List<RunCurveInjection> Injections { get; set; } 
    }
}
