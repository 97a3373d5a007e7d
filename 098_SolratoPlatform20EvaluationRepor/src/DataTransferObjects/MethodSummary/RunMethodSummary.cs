/*
 * Serializable root of a run's method summary that holds the assay step summaries in list order,
 * starting with an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.MethodSummary
{
    [DataContract]
    public class RunMethodSummary
    {
        [DataMember]
        public List<AssayStepSummary> AssayStepSummaries { get; set; }

        public RunMethodSummary()
        {
            AssayStepSummaries = new List<AssayStepSummary>();
        }
    }
}
