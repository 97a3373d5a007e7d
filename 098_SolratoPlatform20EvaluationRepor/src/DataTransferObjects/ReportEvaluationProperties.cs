/*
 * Groups the evaluation info with lists of evaluation run infos, detailed run infos and applied
 * signatures.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public class ReportEvaluationProperties
    {
        public ReportEvaluationInfo EvaluationInfo { get; set; }

        public List<ReportEvaluationRunInfo> EvaluationRunInfos { get; set; }

        public List<ReportDetailedRunInfo> DetailedRunInfos { get; set; }
        /// <summary>
        /// Only this list starts empty; the other two stay null until assigned.
        /// </summary>
        public List<ReportEvaluationAppliedSignatureInfo> EvaluationAppliedSignatures { get; set; } = new List<ReportEvaluationAppliedSignatureInfo>();
    }
}
