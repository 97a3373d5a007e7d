/*
 * Extends the base curve with one serialized acceptance state and nothing else.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportCurveKdOnOffRate : ReportCurve
    {
        [DataMember]
        public ReportAcceptanceState AcceptanceState { get; set; }
    }
}
